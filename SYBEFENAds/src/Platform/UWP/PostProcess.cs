/*
 * Edits a Visual Studio C# project file for UWP ad support. It writes AdMediator.config beside the
 * project and registers it as a Content item, and it adds an SDKReference for the Microsoft
 * Advertising SDK for XAML. Both edits load the project XML and return early if any element
 * already has an Include attribute equal to the value. Otherwise they append a new ItemGroup and
 * overwrite the file. Settings supply the directory and project file name, which are joined by
 * plain string concatenation.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SYBEFEN.Ads.Platform.UWP
{
    public class PostProcess
    {
        public class Settings
        {
            /// <summary>
            /// This is concatenated directly with file names, so it should end with a directory
            /// separator.
            /// </summary>
            public string CSharpProjectPath = null;
            public string CSharpProjectName = null;
        }

        private Settings settings = null;

        public PostProcess(Settings settings)
        {
            this.settings = settings;
        }

        public void IncludeRequiredAdvertisingSDKInProject()
        {
            AddSDKReferenceToProject(settings.CSharpProjectPath + settings.CSharpProjectName, "Microsoft.Advertising.Xaml, Version=10.0", "Microsoft Advertising SDK for XAML");
        }

        public void CreateAdMediatorConfigAndIncludeInProject(string adMediatorId, string adMediatorName)
        {
            var fileName = "AdMediator.config";
            var adMediatorConfig = new AdMediatorConfig(adMediatorId, adMediatorName);

            // This overwrites AdMediator.config on every call, even when the project already lists
            // the file.
            File.WriteAllText(settings.CSharpProjectPath + fileName, adMediatorConfig.ToString());

            AddExistingFileToVSProject(settings.CSharpProjectPath + settings.CSharpProjectName, fileName);
        }

        private void AddExistingFileToVSProject(string csProjectFilenameAndPath, string filenameToAdd)
        {
            XDocument xdoc = XDocument.Load(csProjectFilenameAndPath);

            // SingleOrDefault throws InvalidOperationException if more than one element carries
            // this Include value.
            XElement existingContent = xdoc.Descendants().SingleOrDefault(p => p.Attribute("Include") != null && p.Attribute("Include").Value == filenameToAdd);
            if (existingContent != null)
                return;

            // However, if the references don't exist yet (kind of strange, 
            // but sure, why not?), we'll have to add them to the project
            var group = new XElement(xdoc.Root.GetDefaultNamespace() + "ItemGroup");

            // now make the file references
            existingContent = new XElement(xdoc.Root.GetDefaultNamespace() + "Content");
            existingContent.Add(new XAttribute("Include", filenameToAdd));
            group.Add(existingContent);
            // The group is built in the root's default namespace and appended at the end of the
            // project; without that namespace, LINQ to XML would write it with an empty xmlns.
            xdoc.Root.Add(group);

            //save the project file
            using (TextWriter tw = File.CreateText(csProjectFilenameAndPath))
            {
                // File.CreateText truncates the project file before the in-memory document is
                // saved into it.
                xdoc.Save(tw);
            }
        }

        private void AddSDKReferenceToProject(string csProjectFilenameAndPath, string includeAttribute, string nameContent)
        {
            XDocument xdoc = XDocument.Load(csProjectFilenameAndPath);

            XElement existingContent = xdoc.Descendants().SingleOrDefault(p => p.Attribute("Include") != null && p.Attribute("Include").Value == includeAttribute);

            if (existingContent != null)
                return;

            // However, if the references don't exist yet (kind of strange, 
            // but sure, why not?), we'll have to add them to the project
            var group = new XElement(xdoc.Root.GetDefaultNamespace() + "ItemGroup");

            // now make the file references
            existingContent = new XElement(xdoc.Root.GetDefaultNamespace() + "SDKReference");
            existingContent.Add(new XAttribute("Include", includeAttribute));
            // SDK references get a child Name element holding the display name, which the Content
            // item does not have.
            existingContent.Add(new XElement(xdoc.Root.GetDefaultNamespace() + "Name", nameContent));
            group.Add(existingContent);
            xdoc.Root.Add(group);

            //save the project file
            using (TextWriter tw = File.CreateText(csProjectFilenameAndPath))
            {
                xdoc.Save(tw);
            }
        }
    }
}
