using System.Runtime.CompilerServices;
using CamtasiaBA;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

// The Burn engine's managed host creates this class and calls Run.
[assembly: BootstrapperApplication(typeof(CamtasiaBootstrapperApplication))]
[assembly: InternalsVisibleTo("CamtasiaBA.Tests")]
