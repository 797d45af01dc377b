using System;
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("ATKMatToPbcMat")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("ATKMatToPbcMat")]
[assembly: AssemblyCopyright("Copyright ©  2023")]
[assembly: AssemblyTrademark("")]
[assembly: ComVisible(false)]
[assembly: Guid("39CEAFDB-CB28-4A99-8665-90C6E49A5521")]
[assembly: AssemblyFileVersion("1.0.0.0")]
