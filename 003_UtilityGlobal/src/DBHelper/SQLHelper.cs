/*
 * Builds and fills a SQLite property database for one project, stored in the system temp folder as
 * <project>\DB\Property.db. A single shared SQLHelper holds one connection, m_cnn. CreateDatabase
 * or CreateDatabaseCmdLine use it to write the schema and then close it, so OpenDataBase must run
 * before any insert. Callers build a parameter list with a Create...DB method and pass it to the
 * matching Insert...DB method, which sends a positional INSERT through InsertDB. Inserts can be
 * grouped between BeginDBTransaction and CommitTransaction or RollbackTransaction, which share
 * m_trans; InsertDBVersion and InsertModelInfo each run their own transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Newtonsoft.Json;
namespace DBHelper
{
	/// <summary>
	/// Sealed, with a private constructor, so Instance is the only way to get an object. All
	/// callers share that one object and its single connection and transaction fields.
	/// </summary>
	public sealed class SQLHelper
	{
		// Singleton
		private static volatile SQLHelper instance;
		// Shared Object for lock
		private static readonly Object obj = new Object();
		/// <summary>
		/// Default Constructor
		/// </summary>
		private SQLHelper() { }
		/// <summary>
		/// Public Property returning the Singleton instance of this class (SQLHelper)
		/// with Double-Checked Lock
		/// </summary>
		public static SQLHelper Instance
		{
			// Creates the instance lazily, on first read, with a double-checked lock on obj.
			get
			{
				// After the first creation, reads return without taking the lock.
				if (instance == null)//For better performance
				{
					// Only one thread at a time can run the creation check.
					lock (obj)
					{
						// Checked again under the lock: another thread may have created the
						// instance while this one waited, and without this check a second object
						// would replace it.
						if (instance == null)
						{
							// Because the field is volatile, other threads see the fully built
							// object once they see a non-null reference.
							instance = new SQLHelper();
						}
					}
				}
				// Every caller gets the same object, so the connection opened by one caller is the
				// one every other caller uses.
				return instance;
			}
		}
		/// <summary>
		/// Writes the full schema into a new Property.db beside the executing assembly, closes the
		/// connection, and then moves the file to &lt;temp&gt;\&lt;sProjectName&gt;\DB\Property.db.
		/// The connection is closed when this returns, so call OpenDataBase before any insert.
		/// </summary>
		public void CreateDatabase(string sProjectName)
		{
			string strExe = System.Reflection.Assembly.GetExecutingAssembly().Location;
			// Cuts the assembly path at its last backslash to get its folder; for example,
			// "C:\app\bin\Tool.dll" gives "C:\app\bin". The path must contain a backslash, or
			// LastIndexOf returns -1 and Substring throws.
			var strDirectory = strExe.Substring(0, strExe.LastIndexOf("\\"));
			string strDBPath = strDirectory + "\\Property.db";
			// Removes a file left by an earlier run, because a CREATE TABLE for a table that
			// already exists would throw.
			if (System.IO.File.Exists(strDBPath))
			{
				System.IO.File.Delete(strDBPath);
			}
			// Creates an empty SQLite file. The connection below opens it, and each table and
			// index is added with its own command.
			SQLiteConnection.CreateFile(strDBPath);
			m_cnn = new SQLiteConnection("Data Source=" + strDBPath);
			m_cnn.Open();
			//ModelStructure Info
			String sql0 = "CREATE TABLE [ModelStructure]([MSID] VARCHAR NOT NULL ON CONFLICT ROLLBACK CONSTRAINT [PK_ModelStructure] UNIQUE ON CONFLICT ROLLBACK,[MSName] VARCHAR NOT NULL,[CreatTime] DATETIME,[FromModel] BOOL DEFAULT 0,[JsonFileName] VARCHAR,[IsDefault] BOOL DEFAULT 0);";
			// MSID is NOT NULL and UNIQUE, both with ON CONFLICT ROLLBACK, so a null or repeated
			// MSID undoes the whole open transaction, not just the failing statement.
			CreateTable(sql0);
			//ModelInfo
			// ModelInfo has no key, so each InsertModelInfo call appends another row.
			String sModelInfo = "CREATE TABLE [ModelInfo]([BIMSoftware] VARCHAR,[Version] VARCHAR,[Content] VARCHAR,[Name] VARCHAR,[DocType] VARCHAR,[MeshCompression] VARCHAR,[Thumbnail] VARCHAR);";
			CreateTable(sModelInfo);
			//Create DBVersion
			String sql1 = "CREATE TABLE [DBVersion]([Version] VARCHAR, [Platform] VARCHAR, [PlatformVersion] VARCHAR);";
			CreateTable(sql1);
			//Link
			String sql = "CREATE TABLE [Link]([LinkId] VARCHAR PRIMARY KEY,[LinkName] VARCHAR,[MainFile] BOOL);";
			// LinkId is the primary key, so inserting the same link id twice makes InsertDB throw.
			CreateTable(sql);
			//Element in Model
			String sql2 = "CREATE TABLE [Element]([ElementId] VARCHAR PRIMARY KEY,[ElementName] VARCHAR,[ElementTypeId] VARCHAR,[ElementTypeName] VARCHAR,[FamilyId] VARCHAR,[FamilyName] VARCHAR,[CategoryId] VARCHAR,[CategoryName] VARCHAR,[LinkId] VARCHAR CONSTRAINT [Link_Elem] REFERENCES Link([LinkId]) ON DELETE CASCADE ON UPDATE CASCADE,[LevelId] VARCHAR,[LinkLevelID] VARCHAR,[BlockMapping] VARCHAR,[Override] VARCHAR,[Md5] VARCHAR,[SourceElementId] VARCHAR,[MergeParent] VARCHAR,[IsMerge] BOOL,[Is2D] BOOL DEFAULT 0);";
			// ElementId is the primary key. LinkId refers to Link.LinkId, with cascade on delete
			// and update. The Insert...DB statements fill columns by position, so any column added
			// here must also be added, in the same position, to the matching INSERT and
			// Create...DB list.
			CreateTable(sql2);
			String sql3 = "CREATE INDEX [Index_Element] ON [Element]([ElementId] ASC);";
			CreateIndex(sql3);
			//Element Block
			String sql4 = "CREATE TABLE [ElementBlock]([ElementId] VARCHAR,[BlockId] VARCHAR,[Detail] VARCHAR,[Transform] VARCHAR,[MaterialId] VARCHAR,CONSTRAINT [PK_ElementBlock] PRIMARY KEY([ElementId], [BlockId]));";
			// The key is the pair (ElementId, BlockId): one element can map to many blocks and one
			// block to many elements, but the same pair cannot be inserted twice.
			CreateTable(sql4);
			// Separate indexes on each column of the pair allow lookups by block alone and by
			// element alone.
			String sql5 = "CREATE INDEX [IX_EB_Block] ON [ElementBlock]([BlockId]);";
			CreateIndex(sql5);
			String sql6 = "CREATE INDEX [Ix_EB_Element] ON [ElementBlock]([ElementId]);";
			CreateIndex(sql6);
			//External Materials
			String sql7 = "CREATE TABLE [ElementExternalProperty]([ElementId] VARCHAR PRIMARY KEY,[Type] VARCHAR,[Name] VARCHAR,[Content] VARCHAR,[Reserve1] VARCHAR);";
			CreateTable(sql7);
			String sql8 = "CREATE INDEX [IX_ElementExternalProperty] ON [ElementExternalProperty]([ElementId] ASC);";
			CreateIndex(sql8);
			// Level DB
			String sql9 = "CREATE TABLE [Level]([Id] VARCHAR, [Name] VARCHAR, [Boundingbox] VARCHAR, [Type] VARCHAR, [Upper] VARCHAR, [Lower] VARCHAR);";
			// Level has no key, so every InsertLevelDB call adds a row, even with a repeated Id.
			CreateTable(sql9);
			//Element Block
			String sql10 = "CREATE TABLE [Block]([BlockId] VARCHAR PRIMARY KEY ASC,[Content] VARCHAR);";
			// BlockId is the primary key, so a block whose id is already stored makes
			// InsertBlockDB throw.
			CreateTable(sql10);
			String sql11 = "CREATE INDEX [Index_Block] ON [Block]([BlockId] ASC);";
			CreateIndex(sql11);
			//Property
			String sql12 = "CREATE TABLE [ElementProperty]([ID] INTEGER PRIMARY KEY AUTOINCREMENT,[ElementId] VARCHAR,[ParameterGroup] VARCHAR,[Name] VARCHAR,[Value] VARCHAR,[TrueValue] VARCHAR,[ValueType] VARCHAR,[UnitType] VARCHAR,[DisplayUnitType] VARCHAR,[guid] VARCHAR,[IsEdited] BOOL NOT NULL DEFAULT 0,[EditBy] VARCHAR);";
			// ID is INTEGER PRIMARY KEY AUTOINCREMENT. The Create...PropertyDB methods pass null
			// for it, and SQLite then assigns the next id, so one element can have any number of
			// property rows.
			CreateTable(sql12);
			String sql13 = "CREATE INDEX [IX_Property] ON [ElementProperty]([ElementId] ASC);";
			CreateIndex(sql13);
			// Material
			String sql14 = "CREATE TABLE [Material]([MaterialID] VARCHAR, [Content] VARCHAR);";
			// Material has no key, so repeated MaterialID values are kept as separate rows.
			CreateTable(sql14);
			//View
			String sql15 = "CREATE TABLE [View]([ID] VARCHAR PRIMARY KEY, [Name] VARCHAR, [Override] VARCHAR,[CreateTime] DATETIME, [Snapshot] VARCHAR, [IsDefault] BOOL, [ViewType] VARCHAR NOT NULL DEFAULT '3d');";
			// InsertViewDB supplies all seven columns, so the '3d' default for ViewType applies
			// only to inserts that leave the column out. The "" that CreateViewDB passes by
			// default is stored as given.
			CreateTable(sql15);
			//View Element
			String sql16 = "CREATE TABLE [ViewElement]([ViewId] VARCHAR, [ElementId] VARCHAR, [LevelId] VARCHAR, [LinkLevelID] VARCHAR, [CategoryId] VARCHAR, [Override] VARCHAR);";
			// ViewElement has no key, and is indexed on ViewId for reading all elements of one
			// view.
			CreateTable(sql16);
			String sql17 = "CREATE INDEX [Index_ViewElement] ON [ViewElement]([ViewId] ASC);";
			CreateIndex(sql17);
			//Space
			String sql18 = "CREATE TABLE [Space]([SpaceId] VARCHAR PRIMARY KEY,[SpaceName] VARCHAR,[SpaceTypeId] VARCHAR,[SpaceTypeName] VARCHAR,[LinkId] VARCHAR CONSTRAINT [Link_Elem] REFERENCES Link([LinkId]),[BlockContent] VARCHAR,[Transform] VARCHAR,[LevelId] VARCHAR,[LinkLevelID] VARCHAR);";
			// SpaceId is the primary key, and LinkId refers to Link.LinkId with no cascade clause.
			CreateTable(sql18);
			String sql19 = "CREATE INDEX [Index_Space] ON [Space]([SpaceId] ASC);";
			CreateIndex(sql19);
			//SpaceElement
			String sql20 = "CREATE TABLE [SpaceElement]([ID] INTEGER PRIMARY KEY AUTOINCREMENT,[SpaceID] VARCHAR,[ElementID] VARCHAR,[LevelId] VARCHAR,[LinkLevelID] VARCHAR,[CategoryId] VARCHAR);";
			// The AUTOINCREMENT ID allows the same space and element pair to be stored more than
			// once.
			CreateTable(sql20);
			//SpaceProperty
			String sql21 = "CREATE TABLE [SpaceProperty]([ID] INTEGER PRIMARY KEY AUTOINCREMENT, [ElementId] VARCHAR, [ParameterGroup] VARCHAR,[Name] VARCHAR, [Value] VARCHAR, [TrueValue] VARCHAR, [ValueType] VARCHAR, [UnitType] VARCHAR, [DisplayUnitType] VARCHAR, [guid] VARCHAR, [IsEdited] BOOL NOT NULL DEFAULT 0, [EditBy] VARCHAR);";
			CreateTable(sql21);
			//MEPSystem
			String sql22 = "CREATE TABLE [MEPSystem]([SystemId] VARCHAR PRIMARY KEY, [Name] VARCHAR, [SystemCategoryId] VARCHAR,[SystemCategoryName] VARCHAR, [SystemType] VARCHAR, [SystemTypeName] VARCHAR, [Section] VARCHAR, [CriticalPathSection] VARCHAR, [IsUsed] BOOL, [HasDesignParts] BOOL, [HasFabricationParts] BOOL, [HasPlaceholders] BOOL, [IsEmpty] BOOL, [IsMultipleNetwork] BOOL, [Network] VARCHAR, [IsSystemDividable] BOOL, [PressureLossOfCriticalPath] DOUBLE, [BaseEquipmentId] VARCHAR, [SystemFrom] VARCHAR, [SystemTo] VARCHAR);";
			// SystemId is the primary key. PressureLossOfCriticalPath is the only DOUBLE column
			// and receives the double from CreateMEPSystemDB.
			CreateTable(sql22);
			//MEPSystemElement
			String sql23 = "CREATE TABLE [MEPSystemElement]([SystemId] VARCHAR,[ElementId] VARCHAR,[IsEquipment] BOOL, [IsTerminal] BOOL);";
			CreateTable(sql23);
			//MEPSystemProperty
			String sql24 = "CREATE TABLE [MEPSystemProperty]([ID] INTEGER PRIMARY KEY AUTOINCREMENT, [ElementId] VARCHAR, [ParameterGroup] VARCHAR, [Name] VARCHAR, [Value] VARCHAR, [TrueValue] VARCHAR, [ValueType] VARCHAR, [UnitType] VARCHAR, [DisplayUnitType] VARCHAR, [guid] VARCHAR, [IsEdited] VARCHAR NOT NULL, [EditBy] VARCHAR);";
			// Here IsEdited is VARCHAR NOT NULL with no default, unlike the other property tables,
			// so every insert must supply it; CreateMEPSystemPropertyDB passes false.
			CreateTable(sql24);
			// Closes the connection before the move, because an open handle on the file would stop
			// File.Move.
			CloseCnnection();
			// GetTempPath ends with a separator, so the project name is joined straight on; for
			// example, "...\Temp\" and "P1" give "...\Temp\P1\DB\Property.db".
			var sTempPath = System.IO.Path.GetTempPath();
			UtilityHelper.Utilitys.CreateDirectory(sTempPath + sProjectName + "\\DB");
			string strSaveDbPath = sTempPath + sProjectName + "\\DB\\Property.db";
			// File.Move does not overwrite, so this throws if a Property.db is already at the
			// destination.
			System.IO.File.Move(strDirectory + "\\Property.db", strSaveDbPath);
		}
		/// <summary>
		/// Builds the same schema as CreateDatabase, but writes the file straight into
		/// &lt;temp&gt;\&lt;sProjectName&gt;\DB, with no move. Every step's exceptions are caught
		/// and dropped, so a failing step does not stop the ones after it. A table that fails to
		/// create is simply missing afterwards. The connection is closed on return.
		/// </summary>
		public void CreateDatabaseCmdLine(string sProjectName)
		{
			var sTempPath = System.IO.Path.GetTempPath();
			UtilityHelper.Utilitys.CreateDirectory(sTempPath + sProjectName + "\\DB");
			string strSaveDbPath = sTempPath + sProjectName + "\\DB\\Property.db";
			// Deletes an earlier database at the target path, so the CREATE TABLE statements below
			// start from an empty file.
			if (System.IO.File.Exists(strSaveDbPath))
			{
				System.IO.File.Delete(strSaveDbPath);
			}
			try
			{
				SQLiteConnection.CreateFile(strSaveDbPath);
			}
			catch (Exception)
			{
			}
			// If the connection cannot be created or opened, every CREATE statement below throws
			// and is caught, so no tables are written.
			try
			{
				m_cnn = new SQLiteConnection("Data Source=" + strSaveDbPath);
			}
			catch (Exception)
			{
			}
			try
			{
				m_cnn.Open();
			}
			catch (Exception)
			{
			}

			//ModelStructure Info
			String sql0 = "CREATE TABLE [ModelStructure]([MSID] VARCHAR NOT NULL ON CONFLICT ROLLBACK CONSTRAINT [PK_ModelStructure] UNIQUE ON CONFLICT ROLLBACK,[MSName] VARCHAR NOT NULL,[CreatTime] DATETIME,[FromModel] BOOL DEFAULT 0,[JsonFileName] VARCHAR,[IsDefault] BOOL DEFAULT 0);";
			// The table and index statements below are the same as in CreateDatabase, in the same
			// order. Each one is wrapped on its own, so a failure affects only that table or
			// index.
			try
			{ CreateTable(sql0); }
			catch (Exception) { }
			//ModelInfo
			String sModelInfo = "CREATE TABLE [ModelInfo]([BIMSoftware] VARCHAR,[Version] VARCHAR,[Content] VARCHAR,[Name] VARCHAR,[DocType] VARCHAR,[MeshCompression] VARCHAR,[Thumbnail] VARCHAR);";
			try
			{ CreateTable(sModelInfo); }
			catch (Exception) { }
			//Create DBVersion
			String sql1 = "CREATE TABLE [DBVersion]([Version] VARCHAR, [Platform] VARCHAR, [PlatformVersion] VARCHAR);";
			try
			{ CreateTable(sql1); }
			catch (Exception) { }
			//Link
			String sql = "CREATE TABLE [Link]([LinkId] VARCHAR PRIMARY KEY,[LinkName] VARCHAR,[MainFile] BOOL);";
			try
			{ CreateTable(sql); }
			catch (Exception) { }
			//Element in Model
			String sql2 = "CREATE TABLE [Element]([ElementId] VARCHAR PRIMARY KEY,[ElementName] VARCHAR,[ElementTypeId] VARCHAR,[ElementTypeName] VARCHAR,[FamilyId] VARCHAR,[FamilyName] VARCHAR,[CategoryId] VARCHAR,[CategoryName] VARCHAR,[LinkId] VARCHAR CONSTRAINT [Link_Elem] REFERENCES Link([LinkId]) ON DELETE CASCADE ON UPDATE CASCADE,[LevelId] VARCHAR,[LinkLevelID] VARCHAR,[BlockMapping] VARCHAR,[Override] VARCHAR,[Md5] VARCHAR,[SourceElementId] VARCHAR,[MergeParent] VARCHAR,[IsMerge] BOOL,[Is2D] BOOL DEFAULT 0);";
			try
			{ CreateTable(sql2); }
			catch (Exception) { }
			// This index is on the Element table, so it fails, and is skipped, if the Element
			// statement above failed.
			String sql3 = "CREATE INDEX [Index_Element] ON [Element]([ElementId] ASC);";
			try
			{ CreateIndex(sql3); }
			catch (Exception) { }
			//Element Block
			String sql4 = "CREATE TABLE [ElementBlock]([ElementId] VARCHAR,[BlockId] VARCHAR,[Detail] VARCHAR,[Transform] VARCHAR,[MaterialId] VARCHAR,CONSTRAINT [PK_ElementBlock] PRIMARY KEY([ElementId], [BlockId]));";
			try
			{ CreateTable(sql4); }
			catch (Exception) { }
			String sql5 = "CREATE INDEX [IX_EB_Block] ON [ElementBlock]([BlockId]);";
			try
			{ CreateIndex(sql5); }
			catch (Exception) { }
			String sql6 = "CREATE INDEX [Ix_EB_Element] ON [ElementBlock]([ElementId]);";
			try
			{ CreateIndex(sql6); }
			catch (Exception) { }
			//External Materials
			String sql7 = "CREATE TABLE [ElementExternalProperty]([ElementId] VARCHAR PRIMARY KEY,[Type] VARCHAR,[Name] VARCHAR,[Content] VARCHAR,[Reserve1] VARCHAR);";
			try
			{ CreateTable(sql7); }
			catch (Exception) { }
			String sql8 = "CREATE INDEX [IX_ElementExternalProperty] ON [ElementExternalProperty]([ElementId] ASC);";
			try
			{ CreateIndex(sql8); }
			catch (Exception) { }
			// Level DB
			String sql9 = "CREATE TABLE [Level]([Id] VARCHAR, [Name] VARCHAR, [Boundingbox] VARCHAR, [Type] VARCHAR, [Upper] VARCHAR, [Lower] VARCHAR);";
			try
			{ CreateTable(sql9); }
			catch (Exception) { }
			//Element Block
			String sql10 = "CREATE TABLE [Block]([BlockId] VARCHAR PRIMARY KEY ASC,[Content] VARCHAR);";
			try
			{ CreateTable(sql10); }
			catch (Exception) { }
			String sql11 = "CREATE INDEX [Index_Block] ON [Block]([BlockId] ASC);";
			try
			{ CreateIndex(sql11); }
			catch (Exception) { }
			//Property
			String sql12 = "CREATE TABLE [ElementProperty]([ID] INTEGER PRIMARY KEY AUTOINCREMENT,[ElementId] VARCHAR,[ParameterGroup] VARCHAR,[Name] VARCHAR,[Value] VARCHAR,[TrueValue] VARCHAR,[ValueType] VARCHAR,[UnitType] VARCHAR,[DisplayUnitType] VARCHAR,[guid] VARCHAR,[IsEdited] BOOL NOT NULL DEFAULT 0,[EditBy] VARCHAR);";
			try
			{ CreateTable(sql12); }
			catch (Exception) { }
			String sql13 = "CREATE INDEX [IX_Property] ON [ElementProperty]([ElementId] ASC);";
			try
			{ CreateIndex(sql13); }
			catch (Exception) { }
			// Material
			String sql14 = "CREATE TABLE [Material]([MaterialID] VARCHAR, [Content] VARCHAR);";
			try
			{ CreateTable(sql14); }
			catch (Exception) { }
			//View
			String sql15 = "CREATE TABLE [View]([ID] VARCHAR PRIMARY KEY, [Name] VARCHAR, [Override] VARCHAR,[CreateTime] DATETIME, [Snapshot] VARCHAR, [IsDefault] BOOL, [ViewType] VARCHAR NOT NULL DEFAULT '3d');";
			try
			{ CreateTable(sql15); }
			catch (Exception) { }
			//View Element
			String sql16 = "CREATE TABLE [ViewElement]([ViewId] VARCHAR, [ElementId] VARCHAR, [LevelId] VARCHAR, [LinkLevelID] VARCHAR, [CategoryId] VARCHAR, [Override] VARCHAR);";
			try
			{ CreateTable(sql16); }
			catch (Exception) { }
			String sql17 = "CREATE INDEX [Index_ViewElement] ON [ViewElement]([ViewId] ASC);";
			try
			{ CreateIndex(sql17); }
			catch (Exception) { }
			//Space
			String sql18 = "CREATE TABLE [Space]([SpaceId] VARCHAR PRIMARY KEY,[SpaceName] VARCHAR,[SpaceTypeId] VARCHAR,[SpaceTypeName] VARCHAR,[LinkId] VARCHAR CONSTRAINT [Link_Elem] REFERENCES Link([LinkId]),[BlockContent] VARCHAR,[Transform] VARCHAR,[LevelId] VARCHAR,[LinkLevelID] VARCHAR);";
			try
			{ CreateTable(sql18); }
			catch (Exception) { }
			String sql19 = "CREATE INDEX [Index_Space] ON [Space]([SpaceId] ASC);";
			try
			{ CreateIndex(sql19); }
			catch (Exception) { }
			//SpaceElement
			String sql20 = "CREATE TABLE [SpaceElement]([ID] INTEGER PRIMARY KEY AUTOINCREMENT,[SpaceID] VARCHAR,[ElementID] VARCHAR,[LevelId] VARCHAR,[LinkLevelID] VARCHAR,[CategoryId] VARCHAR);";
			try
			{ CreateTable(sql20); }
			catch (Exception) { }
			//SpaceProperty
			String sql21 = "CREATE TABLE [SpaceProperty]([ID] INTEGER PRIMARY KEY AUTOINCREMENT, [ElementId] VARCHAR, [ParameterGroup] VARCHAR,[Name] VARCHAR, [Value] VARCHAR, [TrueValue] VARCHAR, [ValueType] VARCHAR, [UnitType] VARCHAR, [DisplayUnitType] VARCHAR, [guid] VARCHAR, [IsEdited] BOOL NOT NULL DEFAULT 0, [EditBy] VARCHAR);";
			try
			{ CreateTable(sql21); }
			catch (Exception) { }
			//MEPSystem
			String sql22 = "CREATE TABLE [MEPSystem]([SystemId] VARCHAR PRIMARY KEY, [Name] VARCHAR, [SystemCategoryId] VARCHAR,[SystemCategoryName] VARCHAR, [SystemType] VARCHAR, [SystemTypeName] VARCHAR, [Section] VARCHAR, [CriticalPathSection] VARCHAR, [IsUsed] BOOL, [HasDesignParts] BOOL, [HasFabricationParts] BOOL, [HasPlaceholders] BOOL, [IsEmpty] BOOL, [IsMultipleNetwork] BOOL, [Network] VARCHAR, [IsSystemDividable] BOOL, [PressureLossOfCriticalPath] DOUBLE, [BaseEquipmentId] VARCHAR, [SystemFrom] VARCHAR, [SystemTo] VARCHAR);";
			try
			{ CreateTable(sql22); }
			catch (Exception) { }
			//MEPSystemElement
			String sql23 = "CREATE TABLE [MEPSystemElement]([SystemId] VARCHAR,[ElementId] VARCHAR,[IsEquipment] BOOL, [IsTerminal] BOOL);";
			try
			{ CreateTable(sql23); }
			catch (Exception) { }
			//MEPSystemProperty
			String sql24 = "CREATE TABLE [MEPSystemProperty]([ID] INTEGER PRIMARY KEY AUTOINCREMENT, [ElementId] VARCHAR, [ParameterGroup] VARCHAR, [Name] VARCHAR, [Value] VARCHAR, [TrueValue] VARCHAR, [ValueType] VARCHAR, [UnitType] VARCHAR, [DisplayUnitType] VARCHAR, [guid] VARCHAR, [IsEdited] VARCHAR NOT NULL, [EditBy] VARCHAR);";
			try
			{ CreateTable(sql24); }
			catch (Exception) { }
			// Releases the file handle in the same way as at the end of CreateDatabase.
			CloseCnnection();
		}
		/// <summary>
		/// create tables using given sql
		/// </summary>
		/// <param name="sTable">apending tables</param>
		private void CreateTable(string sTable)
		{
			// Runs one DDL statement on m_cnn, which must already be open. An error, such as a
			// table that already exists, is thrown to the caller.
			SQLiteCommand cmd = new SQLiteCommand(sTable, m_cnn);
			cmd.ExecuteNonQuery();
		}
		private void CreateIndex(string sSql)
		{
			// Same as CreateTable. The index's table must already exist, so each index statement
			// runs after its CREATE TABLE.
			SQLiteCommand cmd = new SQLiteCommand(sSql, m_cnn);
			cmd.ExecuteNonQuery();
		}
		/// <summary>
		/// Writes one DBVersion row in its own transaction. On any error it rolls back and returns
		/// normally, so the caller gets no exception. Needs an open connection from OpenDataBase.
		/// </summary>
		public void InsertDBVersion(string sVersionBimViewer, string sVersionName, string sVersionNumber)
		{
			string cmd = "insert into DBVersion values(@Version,@Platform,@PlatformVersion);";
			// Starts its own transaction on m_cnn, so this call is not part of a batch begun with
			// BeginDBTransaction.
			SQLiteTransaction trans = m_cnn.BeginTransaction();
			try
			{
				List<SQLiteParameter> parameters = new List<SQLiteParameter>()
				{
					new SQLiteParameter("Version",sVersionBimViewer),
					new SQLiteParameter("Platform",sVersionName),
					new SQLiteParameter("PlatformVersion",sVersionNumber)
				};
				SQLiteCommand c = new SQLiteCommand(cmd, m_cnn);
				c.Prepare();
				// Parameters are bound by name to the @ placeholders, so each name must match one
				// placeholder in the statement.
				c.Parameters.AddRange(parameters.ToArray());
				c.ExecuteNonQuery();
				trans.Commit();
			}
			catch (Exception e)
			{
				// Undoes the insert when any step inside the try fails, so a partial row is never
				// committed.
				trans.Rollback();
				string err = String.Format("Source:{0}------StackTrace:{1}------InnerException:{2}------Message{3}------ExporterErr: write DB version error", e.Source, e.StackTrace, e.InnerException, e.Message);
			}
		}
		/// <summary>
		/// Adds one ModelInfo row in its own transaction, with the same rollback-and-return
		/// handling as InsertDBVersion. ModelInfo has no key, so each call adds a row.
		/// </summary>
		public void InsertModelInfo(string sVersionName, string sVersionNumber, string sContent, string sName, string sDocType, string sMeshCompression, string sThumbnail)
		{
			string cmd = "insert into ModelInfo values(@BIMSoftware,@Version,@Content,@Name,@DocType,@MeshCompression,@Thumbnail);";
			SQLiteTransaction trans = m_cnn.BeginTransaction();
			try
			{
				List<SQLiteParameter> parameters = new List<SQLiteParameter>()
				{
					new SQLiteParameter("BIMSoftware",sVersionName),
					new SQLiteParameter("Version",sVersionNumber),
					new SQLiteParameter("Content",sContent),
					new SQLiteParameter("Name",sName),
					new SQLiteParameter("DocType",sDocType),
					new SQLiteParameter("MeshCompression",sMeshCompression),
					new SQLiteParameter("Thumbnail",sThumbnail)
				};
				SQLiteCommand c = new SQLiteCommand(cmd, m_cnn);
				c.Prepare();
				c.Parameters.AddRange(parameters.ToArray());
				c.ExecuteNonQuery();
				trans.Commit();
			}
			catch (Exception e)
			{
				trans.Rollback();
				string err = String.Format("Source:{0}------StackTrace:{1}------InnerException:{2}------Message{3}------ExporterErr: write model Infomation DB error", e.Source, e.StackTrace, e.InnerException, e.Message);
			}
		}
		public void BeginDBTransaction()
		{
			// Starts the transaction shared by the Insert...DB calls that follow on this
			// connection, until CommitTransaction or RollbackTransaction. Grouping many inserts
			// this way avoids one implicit transaction per statement.
			m_trans = m_cnn.BeginTransaction();
		}
		public void RollbackTransaction()
		{
			// Must follow BeginDBTransaction; before the first call, m_trans is null and this
			// throws.
			m_trans.Rollback();
		}
		public void CommitTransaction()
		{
			// Ends the batch started by BeginDBTransaction and makes its inserts durable. m_trans
			// is kept after this, so a new batch needs another BeginDBTransaction.
			m_trans.Commit();
		}
		/// <summary>
		/// Opens the database at the same temp path that CreateDatabase and CreateDatabaseCmdLine
		/// write to, and replaces m_cnn. Every Insert method needs this to have run after the
		/// database was created. If the file is missing, it is created empty, so the inserts fail
		/// for lack of tables.
		/// </summary>
		public void OpenDataBase(string sProjectName)
		{
			var sTempPath = System.IO.Path.GetTempPath();
			string strSaveDbPath = sTempPath + sProjectName + "\\DB\\Property.db";

			var strConnection = string.Format("data source = {0}", strSaveDbPath);

			m_cnn = new SQLiteConnection(strConnection);
			m_cnn.Open();
		}
		/// <summary>
		/// Commands built in this class, but for InsertDB's, are not disposed. Forcing collection
		/// and finalizers, then clearing the pool, releases their handles so the file can be moved
		/// or deleted afterwards.
		/// </summary>
		public void CloseCnnection()
		{
			// Closes and disposes m_cnn. Any later insert needs OpenDataBase first.
			m_cnn.Close();
			m_cnn.Dispose();
			GC.Collect();
			GC.WaitForPendingFinalizers();
			SQLiteConnection.ClearAllPools();
		}
		/// <summary>
		/// Builds the six named parameters for InsertLevelDB, one for each Level column. The names
		/// must match the @ placeholders in that INSERT.
		/// </summary>
		public List<SQLiteParameter> CreateLevelDBParameters(string sId, string sName,
			string sBox, string sType, string sUpper, string sLower)
		{
			return new List<SQLiteParameter>()
			{
				new SQLiteParameter("Id",sId),
				new SQLiteParameter("Name",sName),
					new SQLiteParameter("Boundingbox",sBox),
					new SQLiteParameter("Type",sType),
					new SQLiteParameter("Upper",sUpper),
					new SQLiteParameter("Lower",sLower)
			};
		}
		/// <summary>
		/// Builds the two parameters for one Block row, which InsertBlockDB consumes. The id must
		/// not already be stored, because BlockId is the primary key.
		/// </summary>
		public List<SQLiteParameter> CreateBlockDBParameters(string sModelID, string sCtm)
		{
			return new List<SQLiteParameter>()
			{
					new SQLiteParameter("BlockId",sModelID),
					new SQLiteParameter("Content", sCtm)
			};
		}
		/// <summary>
		/// The list order differs from the column order (Detail comes after Transform and
		/// MaterialId), but the INSERT binds by name, so each value still lands in its own column.
		/// </summary>
		public List<SQLiteParameter> CreateElementBlockDB(string sElementId, string sBlkId, string sTransform, string sMatId, string sDetail)
		{
			return new List<SQLiteParameter>()
			{
					new SQLiteParameter("ElementId",sElementId),
					new SQLiteParameter("BlockId",sBlkId),
					new SQLiteParameter("Transform", sTransform),
					new SQLiteParameter("MaterialId", sMatId),
					new SQLiteParameter("Detail", sDetail)
			};
		}
		public List<SQLiteParameter> CreateMaterialDB(string sMaterialId, MaterialHelper.mat matJson)
		{
			return new List<SQLiteParameter>()
			{
					new SQLiteParameter("MaterialId",sMaterialId),
					new SQLiteParameter("Content", JsonConvert.SerializeObject(matJson) )
			};
		}
		/// <summary>
		/// CreateTime takes DateTime.Now when this list is built, not when it is inserted. The
		/// camera is stored as JSON in Override, and "IsDefualt" matches the placeholder in
		/// InsertViewDB, which fills the IsDefault column.
		/// </summary>
		public List<SQLiteParameter> CreateViewDB(string sViewId, string sViewName, ViewHelper.CameraJson cameraInfo, bool bMainView, string sViewType = "", string sSnapshot = "")
		{
			return new List<SQLiteParameter>()
			{
					new SQLiteParameter("ID",sViewId),
					new SQLiteParameter("Name", sViewName),
					new SQLiteParameter("Override", JsonConvert.SerializeObject( cameraInfo )),
					new SQLiteParameter("CreateTime", DateTime.Now),
					new SQLiteParameter("Snapshot", sSnapshot),
					new SQLiteParameter("IsDefualt", bMainView),
					new SQLiteParameter("ViewType", sViewType)
			};
		}
		/// <summary>
		/// A null elemOverride is stored as an empty string, not as NULL; otherwise the override is
		/// serialized to JSON.
		/// </summary>
		public List<SQLiteParameter> CreateViewElementDB(string sViewId, string sElemId, string sPrjLevel, string sLinkLevel, string sCategory, ViewHelper.ElementOverrideJson elemOverride)

		{
			string eOverride = "";
			if (elemOverride != null)
			{
				eOverride = JsonConvert.SerializeObject(elemOverride);
			}
			return new List<SQLiteParameter>()
			{
					new SQLiteParameter("ViewId",sViewId),
					new SQLiteParameter("ElementId", sElemId),
					new SQLiteParameter("LevelId", sPrjLevel),
					new SQLiteParameter("LinkLevelId", sLinkLevel ),
					new SQLiteParameter("CategoryId", sCategory),
					new SQLiteParameter("Override", eOverride)
			};
		}
		/// <summary>
		/// Takes an override that is already a string. As in the other overload, null becomes "".
		/// </summary>
		public List<SQLiteParameter> CreateViewElementDB(string sViewId, string sElemId, string sPrjLevel, string sLinkLevel, string sCategory, string elemOverride)

		{
			string eOverride = "";
			if (elemOverride != null)
			{
				eOverride = elemOverride;
			}
			return new List<SQLiteParameter>()
			{
					new SQLiteParameter("ViewId",sViewId),
					new SQLiteParameter("ElementId", sElemId),
					new SQLiteParameter("LevelId", sPrjLevel),
					new SQLiteParameter("LinkLevelId", sLinkLevel ),
					new SQLiteParameter("CategoryId", sCategory),
					new SQLiteParameter("Override", eOverride)
			};
		}

		/// <summary>
		/// Maps one property object to an ElementProperty row. The null ID lets SQLite assign the
		/// next id. IsEdited starts as false and EditBy as empty.
		/// </summary>
		public List<SQLiteParameter> CreateElementPropertyDB(string sElementId, Property.ParameterEvroTec prop)
		{
			return new List<SQLiteParameter>()
			{
					new SQLiteParameter("ID",null),
					new SQLiteParameter("ElementId", sElementId),
					new SQLiteParameter("ParameterGroup", prop.BuiltInGroup),
					new SQLiteParameter("Name", prop.ParameterName),
					new SQLiteParameter("Value", prop.ParaValue),
					new SQLiteParameter("TrueValue", prop.TrueValue ),
					new SQLiteParameter("ValueType", prop.ParaStorageType),
					new SQLiteParameter("UnitType", prop.ParaUnitType),
					new SQLiteParameter("DisplayUnitType", prop.ParaDisplayUnitType),
					new SQLiteParameter("guid", prop.ParaGuid),
					new SQLiteParameter("IsEdited", false),
					new SQLiteParameter("EditBy", "")
			};
		}
		/// <summary>
		/// Fills the 18 Element columns. Override, MergeParent and SourceElementId always start as
		/// "", "" and null, and IsMerge as false, so callers set only the values that come from the
		/// model. Is2D defaults to false.
		/// </summary>
		public List<SQLiteParameter> CreateElementDB(string sElemId, string sElemName, string sTypeId, string sTypeName, string sFamilyId, string sFamilyName, string sCategoryId, string sCategoryName,
			string LinkId, string sPrjLevel, string sLinkLevel, string sBlkMapping, string sMd5, bool b2d = false)
		{
			return new List<SQLiteParameter>()
			{
				new SQLiteParameter("ElementId",sElemId),
				new SQLiteParameter("ElementName", sElemName),
				new SQLiteParameter("ElementTypeId",sTypeId),
				new SQLiteParameter("ElementTypeName",sTypeName),
				new SQLiteParameter("FamilyId",sFamilyId),
				new SQLiteParameter("FamilyName",sFamilyName),
				new SQLiteParameter("CategoryId",sCategoryId),
				new SQLiteParameter("CategoryName",sCategoryName),
				new SQLiteParameter("LinkId",LinkId),
				new SQLiteParameter("LevelId",sPrjLevel),
				new SQLiteParameter("LinkLevelId",sLinkLevel),
				new SQLiteParameter("BlockMapping",sBlkMapping),
				new SQLiteParameter("Override", ""),
				new SQLiteParameter("Md5",sMd5),
				new SQLiteParameter("SourceElementId",null),
				new SQLiteParameter("MergeParent",""),
				new SQLiteParameter("IsMerge",false),
				new SQLiteParameter("Is2D",b2d),
			};
		}
		/// <summary>
		/// Builds the three parameters for one Link row. The id must be unique, and Element and
		/// Space rows refer to it.
		/// </summary>
		public List<SQLiteParameter> CreateLinkDB(string sLinkId, string sLinkName, bool bMainFile)
		{
			return new List<SQLiteParameter>()
			{
				new SQLiteParameter("LinkId",sLinkId),
				new SQLiteParameter("LinkName",sLinkName),
				new SQLiteParameter("MainFile",bMainFile),
			};
		}
		/// <summary>
		/// SpaceTypeId and SpaceTypeName are always stored empty. The block content and transform
		/// are written as given.
		/// </summary>
		public List<SQLiteParameter> CreateSpaceDB(string sSpaceId, string sSpaceName, string sLinkId, string sBlk, string sTrans, string sPrjLevel, string sLinkLevel )
		{
			return new List<SQLiteParameter>()
			{
					new SQLiteParameter("SpaceId",sSpaceId),
					new SQLiteParameter("SpaceName", sSpaceName),
					new SQLiteParameter("SpaceTypeId", ""),
					new SQLiteParameter("SpaceTypeName", ""),
					new SQLiteParameter("LinkId", sLinkId),
					new SQLiteParameter("BlockContent", sBlk),
					new SQLiteParameter("Transform", sTrans),
					new SQLiteParameter("LevelId", sPrjLevel),
					new SQLiteParameter("LinkLevelId", sLinkLevel )
			};
		}
		/// <summary>
		/// The null ID makes SQLite assign the SpaceElement row id, so repeated space and element
		/// pairs are allowed.
		/// </summary>
		public List<SQLiteParameter> CreateSpaceElementDB(string sSpaceId, string sElementId, string sCategory, string sPrjLevel, string sLinkLevel)
		{
			return new List<SQLiteParameter>()
			{
					new SQLiteParameter("ID",null),
					new SQLiteParameter("SpaceID",sSpaceId),
					new SQLiteParameter("ElementID", sElementId),
					new SQLiteParameter("LevelId", sPrjLevel),
					new SQLiteParameter("LinkLevelId", sLinkLevel ),
					new SQLiteParameter("CategoryId", sCategory )
			};
		}
		/// <summary>
		/// Same mapping as CreateElementPropertyDB, but for SpaceProperty. The space id is stored
		/// in the ElementId column.
		/// </summary>
		public List<SQLiteParameter> CreateSpacePropertyDB(string sSpaceId, Property.ParameterEvroTec prop)
		{
			return new List<SQLiteParameter>()
			{
					new SQLiteParameter("ID",null),
					new SQLiteParameter("ElementId", sSpaceId),
					new SQLiteParameter("ParameterGroup", prop.BuiltInGroup),
					new SQLiteParameter("Name", prop.ParameterName),
					new SQLiteParameter("Value", prop.ParaValue),
					new SQLiteParameter("TrueValue", prop.TrueValue ),
					new SQLiteParameter("ValueType", prop.ParaStorageType),
					new SQLiteParameter("UnitType", prop.ParaUnitType),
					new SQLiteParameter("DisplayUnitType", prop.ParaDisplayUnitType),
					new SQLiteParameter("guid", prop.ParaGuid),
					new SQLiteParameter("IsEdited", false),
					new SQLiteParameter("EditBy", "")
			};
		}
		/// <summary>
		/// Fills the 20 MEPSystem columns. IsUsed is always true and is not taken from the caller;
		/// sIn and sOut become SystemFrom and SystemTo.
		/// </summary>
		public List<SQLiteParameter> CreateMEPSystemDB(string sMEPSystemId, string sMEPSystemName, string sCategoryId, string sCategoryName, string sTypeId, string sTypeName, string sSection,
			string sCriticalPath, bool bHasDesignParts, bool bHasFabricationParts, bool bHasPlaceholders, bool bIsEmpty, bool bMultipleNetwork, string sNetwork,
			bool bSystemDividable, double dPressureLossOfCriticalPath, string sbaseEquipmentId, string sIn, string sOut)
		{
			return new List<SQLiteParameter>()
			{
				new SQLiteParameter("SystemId",sMEPSystemId),
				new SQLiteParameter("Name", sMEPSystemName),
				new SQLiteParameter("SystemCategoryId",sCategoryId),
				new SQLiteParameter("SystemCategoryName",sCategoryName),
				new SQLiteParameter("SystemType",sTypeId),
				new SQLiteParameter("SystemTypeName",sTypeName),
				new SQLiteParameter("Section",sSection),
				new SQLiteParameter("CriticalPathSection",sCriticalPath),
				new SQLiteParameter("IsUsed",true),
				new SQLiteParameter("HasDesignParts",bHasDesignParts),
				new SQLiteParameter("HasFabricationParts",bHasFabricationParts),
				new SQLiteParameter("HasPlaceholders",bHasPlaceholders),
				new SQLiteParameter("IsEmpty",bIsEmpty),
					new SQLiteParameter("IsMultipleNetwork",bMultipleNetwork),
					new SQLiteParameter("Network",sNetwork),
				new SQLiteParameter("IsSystemDividable",bSystemDividable),
				new SQLiteParameter("PressureLossOfCriticalPath",dPressureLossOfCriticalPath),
					new SQLiteParameter("BaseEquipmentId",sbaseEquipmentId),
				new SQLiteParameter("SystemFrom",sIn),
				new SQLiteParameter("SystemTo",sOut),
			};
		}
		/// <summary>
		/// Builds one MEPSystemElement link row. The table has no key, so the same system and
		/// element pair can be stored twice.
		/// </summary>
		public List<SQLiteParameter> CreateMEPSystemElementDB(string sSystemId, string sElementId, bool bEquipment, bool bTerminal)
		{
			return new List<SQLiteParameter>()
			{
				new SQLiteParameter("SystemId",sSystemId),
				new SQLiteParameter("ElementId",sElementId),
				new SQLiteParameter("IsEquipment",bEquipment),
				new SQLiteParameter("IsTerminal",bTerminal),
			};
		}

		/// <summary>
		/// Same mapping as CreateElementPropertyDB, but for MEPSystemProperty, whose IsEdited
		/// column has no default and gets false here.
		/// </summary>
		public List<SQLiteParameter> CreateMEPSystemPropertyDB(string sMEPSystemId, Property.ParameterEvroTec prop)
		{
			return new List<SQLiteParameter>()
			{
					new SQLiteParameter("ID",null),
					new SQLiteParameter("ElementId", sMEPSystemId),
					new SQLiteParameter("ParameterGroup", prop.BuiltInGroup),
					new SQLiteParameter("Name", prop.ParameterName),
					new SQLiteParameter("Value", prop.ParaValue),
					new SQLiteParameter("TrueValue", prop.TrueValue ),
					new SQLiteParameter("ValueType", prop.ParaStorageType),
					new SQLiteParameter("UnitType", prop.ParaUnitType),
					new SQLiteParameter("DisplayUnitType", prop.ParaDisplayUnitType),
					new SQLiteParameter("guid", prop.ParaGuid),
					new SQLiteParameter("IsEdited", false),
					new SQLiteParameter("EditBy", "")
			};
		}

		/// <summary>
		/// Like every Insert...DB method, this binds the list from its Create...DB counterpart
		/// through InsertDB. It joins any batch begun with BeginDBTransaction, and errors are
		/// thrown to the caller.
		/// </summary>
		public void InsertLevelDB(List<SQLiteParameter> cmdparams)
		{
			string cmd = "insert into Level values(@Id,@Name,@Boundingbox,@Type,@Upper,@Lower);";
			InsertDB(cmd, cmdparams);
		}
		public void InsertBlockDB(List<SQLiteParameter> cmdparams)
		{
			string cmd = "insert into Block values(@BlockId,@Content);";
			InsertDB(cmd, cmdparams);
		}

		public void InsertElementBlockDB(List<SQLiteParameter> cmdparams)
		{
			// The placeholders follow the table's column order, because the INSERT gives no column
			// list.
			string cmd = "insert into ElementBlock values(@ElementId,@BlockId,@Detail,@Transform,@MaterialId);";
			InsertDB(cmd, cmdparams);
		}
		public void InsertMaterialDB(List<SQLiteParameter> cmdparams)
		{
			string cmd = "insert into Material values(@MaterialId,@Content);";
			InsertDB(cmd, cmdparams);
		}
		public void InsertViewDB(List<SQLiteParameter> cmdparams)
		{
			// A positional insert: the seven placeholders follow the View column order.
			string cmd = "insert into View values(@ID,@Name,@Override, @CreateTime,@Snapshot,@IsDefualt,@ViewType);";
			InsertDB(cmd, cmdparams);
		}
		public void InsertViewElementDB(List<SQLiteParameter> cmdparams)
		{
			string cmd = "insert into ViewElement values(@ViewId,@ElementId,@LevelId,@LinkLevelId,@CategoryId,@Override);";
			InsertDB(cmd, cmdparams);
		}
		public void InsertElementPropertyDB(List<SQLiteParameter> cmdparams)

		{
			// @ID receives null from the builder, so SQLite generates the key.
			string cmd = "insert into ElementProperty values(@ID,@ElementId,@ParameterGroup,@Name, @Value, @TrueValue, @ValueType,@UnitType,@DisplayUnitType,@guid,@IsEdited,@EditBy);";
			InsertDB(cmd, cmdparams);
		}
		public void InsertElementDB(List<SQLiteParameter> cmdparams)
		{
			// Has 18 placeholders, one for each Element column in order. Fails if ElementId is
			// already stored.
			string cmd = "insert into  Element values(@ElementId,@ElementName,@ElementTypeId,@ElementTypeName, @FamilyId, @FamilyName, @CategoryId, @CategoryName,@LinkId,@LevelId,@LinkLevelId,@BlockMapping,@Override,@Md5,@SourceElementId,@MergeParent,@IsMerge,@Is2D);";
			InsertDB(cmd, cmdparams);
		}
		public void InsertLinkDB(List<SQLiteParameter> cmdparams)
		{
			string cmd = "insert into Link values(@LinkId,@LinkName,@MainFile);";
			InsertDB(cmd, cmdparams);
		}
		public void InsertSpaceDB(List<SQLiteParameter> cmdparams)
		{
			// LinkId here must be a Link id, because Space.LinkId refers to Link.
			string cmd = "insert into Space values(@SpaceId,@SpaceName,@SpaceTypeId,@SpaceTypeName,@LinkId,@BlockContent,@Transform,@LevelId,@LinkLevelId);";
			InsertDB(cmd, cmdparams);
		}
		public void InsertSpaceElementDB(List<SQLiteParameter> cmdparams)
		{
			string cmd = "insert into SpaceElement values(@ID,@SpaceID,@ElementID,@LevelId,@LinkLevelId,@CategoryId);";
			InsertDB(cmd, cmdparams);
		}
		public void InsertSpacePropertyDB(List<SQLiteParameter> cmdparams)

		{
			string cmd = "insert into SpaceProperty values(@ID,@ElementId,@ParameterGroup,@Name, @Value, @TrueValue, @ValueType,@UnitType,@DisplayUnitType,@guid,@IsEdited,@EditBy);";
			InsertDB(cmd, cmdparams);
		}
		public void InsertMEPSystemDB(List<SQLiteParameter> cmdparams)

		{
			// Has 20 placeholders in MEPSystem column order. Fails on a repeated SystemId.
			string cmd = "insert into MEPSystem values(@SystemId,@Name,@SystemCategoryId,@SystemCategoryName,@SystemType,@SystemTypeName,@Section, @CriticalPathSection, @IsUsed, @HasDesignParts,@HasFabricationParts,@HasPlaceholders,@IsEmpty,@IsMultipleNetwork,@Network,@IsSystemDividable,@PressureLossOfCriticalPath,@BaseEquipmentId,@SystemFrom,@SystemTo);";
			InsertDB(cmd, cmdparams);
		}
		public void InsertMEPSystemElementDB(List<SQLiteParameter> cmdparams)

		{
			string cmd = "insert into MEPSystemElement values(@SystemId,@ElementId,@IsEquipment,@IsTerminal);";

			InsertDB(cmd, cmdparams);
		}
		public void InsertMEPSystemPropertyDB(List<SQLiteParameter> cmdparams)

		{
			string cmd = "insert into MEPSystemProperty values(@ID,@ElementId,@ParameterGroup,@Name,@Value,@TrueValue,@ValueType,@UnitType,@DisplayUnitType,@guid,@IsEdited,@EditBy);";
			InsertDB(cmd, cmdparams);
		}
		/// <summary>
		/// Runs one parameterized statement on m_cnn. The command is disposed on exit. A constraint
		/// error, a missing table or a closed connection throws to the caller, which can then call
		/// RollbackTransaction when inside a batch.
		/// </summary>
		public void InsertDB(string sInsert, List<SQLiteParameter> cmdparams)
		{
			using (SQLiteCommand c = new SQLiteCommand(sInsert, m_cnn))
			{
				c.Prepare();
				// Each SQLiteParameter can belong to only one command's parameter collection, so a
				// list from a Create...DB method should be passed to InsertDB once.
				c.Parameters.AddRange(cmdparams.ToArray());
				c.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The one connection every method uses. It is replaced by CreateDatabase,
		/// CreateDatabaseCmdLine and OpenDataBase, and closed by CloseCnnection.
		/// </summary>
		private SQLiteConnection m_cnn;
		/// <summary>
		/// Set only by BeginDBTransaction, and used by CommitTransaction and RollbackTransaction.
		/// </summary>
		private SQLiteTransaction m_trans;
	};
}
