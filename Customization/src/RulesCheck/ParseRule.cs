using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using System.Xml;

namespace Customization.RulesCheck
{
    /// <summary>
    /// Reads an applicability XML into four rule lists. Only children of sdp:IsInstallable/lar:And
    /// are read. Items directly under And expect true, and items under a nested lar:Not expect
    /// false.
    /// </summary>
    public class ParseRule
    {
        private List<FileExists> fileList = new List<FileExists>();
        private List<WmiQuery> wmiList = new List<WmiQuery>();
        private List<RegKeyExists> regkeyList = new List<RegKeyExists>();
        private List<RegValueExists> regvalueList = new List<RegValueExists>();

        public ParseRule(string xmlFile)
        {
            XmlDocument docXML = new XmlDocument();
            // A null resolver keeps DTDs and external entities from being fetched during Load.
            docXML.XmlResolver = null;
            docXML.Load(xmlFile);
            // root node is pre-defined
            XmlNode Root = docXML.DocumentElement;

            // Matches are on qualified names, so the prefixes sdp, lar and bar must appear
            // literally. The same namespaces under other prefixes are ignored.
            foreach (XmlNode Requirements in Root.ChildNodes)
            {
                if (Requirements.Name == "sdp:IsInstallable")
                {
                    // Go through all source items to check if they exist
                    foreach (XmlNode IsInstallable in Requirements.ChildNodes)
                    {
                        // The first test is redundant, so only lar:And passes. A top-level Not or
                        // Or contributes nothing.
                        if (IsInstallable.Name != "lar:Not" && IsInstallable.Name == "lar:And")
                        {
                            foreach (XmlNode Elements in IsInstallable.ChildNodes)
                            {
                                if (Elements.Name == "bar:FileExists")
                                {
                                    FileExists aFile = new FileExists();
                                    // Attribute matches are case-sensitive. A missing Path leaves
                                    // path at its default, and the rule is still added.
                                    foreach(XmlAttribute Attributes in Elements.Attributes)
                                    {
                                        if (Attributes.Name == "Path")
                                        {
                                            aFile.path = Attributes.Value;
                                        }
                                    }
                                    // exist=true means the item must be present. The Not branch
                                    // stores false for the same element types.
                                    aFile.exist = true;
                                    fileList.Add(aFile);
                                }
                                else if (Elements.Name == "bar:WmiQuery")
                                {
                                    WmiQuery aWmi = new WmiQuery();
                                    foreach (XmlAttribute Attributes in Elements.Attributes)
                                    {
                                        if (Attributes.Name == "Namespace")
                                        {
                                            aWmi.wnamespace = Attributes.Value;
                                        }
                                        else if (Attributes.Name == "WqlQuery")
                                        {
                                            aWmi.wqlquery = Attributes.Value;
                                        }
                                    }
                                    aWmi.expect = true;
                                    wmiList.Add(aWmi);
                                }
                                else if (Elements.Name == "bar:RegKeyExists")
                                {
                                    RegKeyExists aRegKey = new RegKeyExists();
                                    foreach (XmlAttribute Attributes in Elements.Attributes)
                                    {
                                        if (Attributes.Name == "Key")
                                        {
                                            aRegKey.key = Attributes.Value;
                                        }
                                        else if (Attributes.Name == "Subkey")
                                        {
                                            aRegKey.subkey = Attributes.Value;
                                        }
                                    }
                                    aRegKey.exist = true;
                                    regkeyList.Add(aRegKey);
                                }
                                else if (Elements.Name == "bar:RegValueExists")
                                {
                                    RegValueExists aRegValue = new RegValueExists();
                                    foreach (XmlAttribute Attributes in Elements.Attributes)
                                    {
                                        if (Attributes.Name == "Key")
                                        {
                                            aRegValue.key = Attributes.Value;
                                        }
                                        else if (Attributes.Name == "Subkey")
                                        {
                                            aRegValue.subkey = Attributes.Value;
                                        }
                                        else if (Attributes.Name == "Value")
                                        {
                                            aRegValue.value = Attributes.Value;
                                        }
                                        else if (Attributes.Name == "Type")
                                        {
                                            aRegValue.type = Attributes.Value;
                                        }
                                    }
                                    aRegValue.exist = true;
                                    regvalueList.Add(aRegValue);

                                }
                                else if (Elements.Name == "lar:Not")
                                {
                                    // Only direct children of Not are read, and each is negated
                                    // alone. Not over several items is read as "none exist", not
                                    // "not all exist".
                                    foreach (XmlNode But in Elements.ChildNodes)
                                    {
                                        if (But.Name == "bar:FileExists")
                                        {
                                            FileExists aFile = new FileExists();
                                            foreach (XmlAttribute Attributes in But.Attributes)
                                            {
                                                if (Attributes.Name == "Path")
                                                {
                                                    aFile.path = Attributes.Value;
                                                }
                                            }
                                            aFile.exist = false;
                                            fileList.Add(aFile);
                                        }
                                        else if (But.Name == "bar:WmiQuery")
                                        {
                                            WmiQuery aWmi = new WmiQuery();
                                            foreach (XmlAttribute Attributes in But.Attributes)
                                            {
                                                if (Attributes.Name == "Namespace")
                                                {
                                                    aWmi.wnamespace = Attributes.Value;
                                                }
                                                else if (Attributes.Name == "WqlQuery")
                                                {
                                                    aWmi.wqlquery = Attributes.Value;
                                                }
                                            }
                                            aWmi.expect = false;
                                            wmiList.Add(aWmi);
                                        }
                                        else if (But.Name == "bar:RegKeyExists")
                                        {
                                            RegKeyExists aRegKey = new RegKeyExists();
                                            foreach (XmlAttribute Attributes in But.Attributes)
                                            {
                                                if (Attributes.Name == "Key")
                                                {
                                                    aRegKey.key = Attributes.Value;
                                                }
                                                else if (Attributes.Name == "Subkey")
                                                {
                                                    aRegKey.subkey = Attributes.Value;
                                                }
                                            }
                                            aRegKey.exist = false;
                                            regkeyList.Add(aRegKey);
                                        }
                                        else if (But.Name == "bar:RegValueExists")
                                        {
                                            RegValueExists aRegValue = new RegValueExists();
                                            foreach (XmlAttribute Attributes in But.Attributes)
                                            {
                                                if (Attributes.Name == "Key")
                                                {
                                                    aRegValue.key = Attributes.Value;
                                                }
                                                else if (Attributes.Name == "Subkey")
                                                {
                                                    aRegValue.subkey = Attributes.Value;
                                                }
                                                else if (Attributes.Name == "Value")
                                                {
                                                    aRegValue.value = Attributes.Value;
                                                }
                                                else if (Attributes.Name == "Type")
                                                {
                                                    aRegValue.type = Attributes.Value;
                                                }
                                            }
                                            aRegValue.exist = false;
                                            regvalueList.Add(aRegValue);
                                        }
                                    }                            
                                    
                                }
                                
                            }
                        }

                        Console.WriteLine("sa");
                    }
                }
                Console.WriteLine("hi");
            }

        }

        /// <summary>
        /// Returns the live list, so changes made by the caller change this parser's state.
        /// </summary>
        public List<FileExists> GetFileExistsList()
        {
            return fileList;
        }

        public List<WmiQuery> GetWmiQueryList()
        {
            return wmiList;
        }

        public List<RegKeyExists> GetRegKeyExistsList()
        {
            return regkeyList;
        }
        public List<RegValueExists> GetRegValueExistsList()
        {
            return regvalueList;
        }

    }
}
