/*
 * Reads an XML rule file into four lists of checks: file existence, WMI query, registry key
 * existence and registry value existence. Inside each "sdp:IsInstallable" child of the root, only
 * "lar:And" groups are read. Each recognised item directly in a group is stored as an
 * expected-true check, and each recognised item directly inside a "lar:Not" child is stored as an
 * expected-false check. Element and attribute names are compared literally, prefixes included, so
 * the same namespace bound to another prefix is not recognised. A missing attribute leaves that
 * field at its default. The getters hand out the live lists, in document order within each rule
 * type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using System.Xml;

namespace Customization.RulesCheck
{
    public class ParseRule
    {
        /// <summary>
        /// Each list keeps document order for its own rule type, but the relative order across
        /// types is not recorded.
        /// </summary>
        private List<FileExists> fileList = new List<FileExists>();
        private List<WmiQuery> wmiList = new List<WmiQuery>();
        private List<RegKeyExists> regkeyList = new List<RegKeyExists>();
        private List<RegValueExists> regvalueList = new List<RegValueExists>();

        public ParseRule(string xmlFile)
        {
            XmlDocument docXML = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the file refers
            // to.
            docXML.XmlResolver = null;
            // Load throws if the file is missing or the XML is not well-formed, so no partial rule
            // set is built.
            docXML.Load(xmlFile);
            // root node is pre-defined
            XmlNode Root = docXML.DocumentElement;

            foreach (XmlNode section in Root.ChildNodes)
            {
                if (section.Name == "sdp:IsInstallable")
                {
                    // Go through all source items to check if they exist
                    foreach (XmlNode group in section.ChildNodes)
                    {
                        // Only "lar:And" groups are read. A "lar:Not" sitting directly under the
                        // section, or any other element, adds no rules.
                        if (group.Name != "lar:Not" && group.Name == "lar:And")
                        {
                            foreach (XmlNode item in group.ChildNodes)
                            {
                                if (item.Name == "bar:FileExists")
                                {
                                    FileExists aFile = new FileExists();
                                    foreach(XmlAttribute attribute in item.Attributes)
                                    {
                                        if (attribute.Name == "Path")
                                        {
                                            aFile.path = attribute.Value;
                                        }
                                    }
                                    // Items placed directly in the group must hold, so exist is
                                    // true; the negated branch below sets it to false.
                                    aFile.exist = true;
                                    fileList.Add(aFile);
                                }
                                else if (item.Name == "bar:WmiQuery")
                                {
                                    WmiQuery aWmi = new WmiQuery();
                                    foreach (XmlAttribute attribute in item.Attributes)
                                    {
                                        if (attribute.Name == "Namespace")
                                        {
                                            aWmi.wnamespace = attribute.Value;
                                        }
                                        else if (attribute.Name == "WqlQuery")
                                        {
                                            aWmi.wqlquery = attribute.Value;
                                        }
                                    }
                                    // expect set to true means the query is required to succeed;
                                    // only the negated branch sets it to false.
                                    aWmi.expect = true;
                                    wmiList.Add(aWmi);
                                }
                                else if (item.Name == "bar:RegKeyExists")
                                {
                                    RegKeyExists aRegKey = new RegKeyExists();
                                    foreach (XmlAttribute attribute in item.Attributes)
                                    {
                                        if (attribute.Name == "Key")
                                        {
                                            aRegKey.key = attribute.Value;
                                        }
                                        else if (attribute.Name == "Subkey")
                                        {
                                            aRegKey.subkey = attribute.Value;
                                        }
                                    }
                                    aRegKey.exist = true;
                                    regkeyList.Add(aRegKey);
                                }
                                else if (item.Name == "bar:RegValueExists")
                                {
                                    RegValueExists aRegValue = new RegValueExists();
                                    foreach (XmlAttribute attribute in item.Attributes)
                                    {
                                        if (attribute.Name == "Key")
                                        {
                                            aRegValue.key = attribute.Value;
                                        }
                                        else if (attribute.Name == "Subkey")
                                        {
                                            aRegValue.subkey = attribute.Value;
                                        }
                                        else if (attribute.Name == "Value")
                                        {
                                            aRegValue.value = attribute.Value;
                                        }
                                        else if (attribute.Name == "Type")
                                        {
                                            aRegValue.type = attribute.Value;
                                        }
                                    }
                                    aRegValue.exist = true;
                                    regvalueList.Add(aRegValue);

                                }
                                else if (item.Name == "lar:Not")
                                {
                                    foreach (XmlNode negated in item.ChildNodes)
                                    {
                                        if (negated.Name == "bar:FileExists")
                                        {
                                            FileExists aFile = new FileExists();
                                            foreach (XmlAttribute attribute in negated.Attributes)
                                            {
                                                if (attribute.Name == "Path")
                                                {
                                                    aFile.path = attribute.Value;
                                                }
                                            }
                                            aFile.exist = false;
                                            fileList.Add(aFile);
                                        }
                                        else if (negated.Name == "bar:WmiQuery")
                                        {
                                            WmiQuery aWmi = new WmiQuery();
                                            foreach (XmlAttribute attribute in negated.Attributes)
                                            {
                                                if (attribute.Name == "Namespace")
                                                {
                                                    aWmi.wnamespace = attribute.Value;
                                                }
                                                else if (attribute.Name == "WqlQuery")
                                                {
                                                    aWmi.wqlquery = attribute.Value;
                                                }
                                            }
                                            aWmi.expect = false;
                                            wmiList.Add(aWmi);
                                        }
                                        else if (negated.Name == "bar:RegKeyExists")
                                        {
                                            RegKeyExists aRegKey = new RegKeyExists();
                                            foreach (XmlAttribute attribute in negated.Attributes)
                                            {
                                                if (attribute.Name == "Key")
                                                {
                                                    aRegKey.key = attribute.Value;
                                                }
                                                else if (attribute.Name == "Subkey")
                                                {
                                                    aRegKey.subkey = attribute.Value;
                                                }
                                            }
                                            aRegKey.exist = false;
                                            regkeyList.Add(aRegKey);
                                        }
                                        else if (negated.Name == "bar:RegValueExists")
                                        {
                                            RegValueExists aRegValue = new RegValueExists();
                                            foreach (XmlAttribute attribute in negated.Attributes)
                                            {
                                                if (attribute.Name == "Key")
                                                {
                                                    aRegValue.key = attribute.Value;
                                                }
                                                else if (attribute.Name == "Subkey")
                                                {
                                                    aRegValue.subkey = attribute.Value;
                                                }
                                                else if (attribute.Name == "Value")
                                                {
                                                    aRegValue.value = attribute.Value;
                                                }
                                                else if (attribute.Name == "Type")
                                                {
                                                    aRegValue.type = attribute.Value;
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
        /// Returns the internal list itself, so a caller that changes it changes this parser's
        /// state.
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
