/*
 * Uses reflection over the setup assembly to check that the bootstrapper host can find its
 * application class and that every string resource has text. The assembly attribute must name
 * CamtasiaBA.CamtasiaBootstrapperApplication, and BootstrapperCore.config in the test output
 * folder must point its host element at this assembly's name.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using CamtasiaBA.Properties;
using Xunit;

namespace CamtasiaBA.Tests
{
    public class StartTests
    {
        static readonly Assembly SetupAssembly = typeof(Constants).Assembly;

        [Fact]
        public void HostFindsTheBootstrapperApplicationClassThroughAttributeAndConfig()
        {
            // The attribute is matched by its full type name through attribute data; Single fails
            // if it is missing or declared more than once.
            CustomAttributeData attribute = SetupAssembly.GetCustomAttributesData()
                .Single(a => a.AttributeType.FullName == "Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplicationAttribute");
            Assert.Equal("CamtasiaBA.CamtasiaBootstrapperApplication", attribute.ConstructorArguments[0].Value.ToString());

            string configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BootstrapperCore.config");
            XElement host = XDocument.Load(configPath).Descendants("host").Single();
            Assert.Equal(SetupAssembly.GetName().Name, (string)host.Attribute("assemblyName"));
        }

        [Fact]
        public void EveryResourceNameHasText()
        {
            var names = typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string)).ToList();

            // The lower bound fails if reflection finds few or no properties, which would
            // otherwise let Assert.All pass with nothing checked.
            Assert.True(names.Count > 200);
            Assert.All(names, p => Assert.False(string.IsNullOrWhiteSpace((string)p.GetValue(null)), p.Name));
            // The EULA resource must hold RTF text.
            Assert.StartsWith(@"{\rtf1", Resources.ObsaDex_Camtasia_Studio_EULA);
        }
    }
}
