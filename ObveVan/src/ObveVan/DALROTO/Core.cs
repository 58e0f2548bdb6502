/*
 * Fills the shared SystemDictionaries from local files: SigmaStudio DSP parameters from a
 * parameter export, amp and device model attributes from inventory.xml, and DSP coefficients keyed
 * by OID from a CobraNet text listing and from a folder tree of XML files. Each loader reads its
 * input forward only, line by line or node by node. It carries the current record in local
 * variables and stores that record once a closing line or element is seen. Coefficients are
 * indexed twice: once by OID, and again as OID lists under their device attribute name. The amp
 * pass runs before the device pass, which looks amp configurations up by name and skips any it
 * cannot find.
 */
namespace ObveVan.DALROTO
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using System.Linq;

    using ObveVan.DALROTO.Modules;
    using ObveVan.DALROTO.Modules.SOLDERO.AVB;
    using ObveVan.DALROTO.Modules.CirrusLogic.CobraNet;
    using ObveVan.DALROTO.Objects;
    using static ObveVan.DALROTO.Objects.Device;
    using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;

    public partial class Core
    {
        Modules.CirrusLogic.CobraNet.Manager CobraNet_Manager;
        Modules.IEEE_1722_1.Manager IEEE_1722_1_Manager;
        public DALROTO.Modules.Dante.Manager Dante_Manager;

        private void InitializeDictionary_SigmaStudioDSP()
        {
            // Records come as groups of lines. A Cell Name line starts a new object and the
            // Parameter lines after it fill that object. The object is stored when the next Cell
            // Name line or the end marker arrives.
            using (StreamReader sr = new StreamReader("infocomm.params"))
            {
                SigmaStudioDSPObject ssd = null;
                while (!sr.EndOfStream)
                {
                    string s = sr.ReadLine();
                    // Reading stops at the first line with this marker. The object being built is
                    // stored before leaving, and no later lines are read.
                    if (s.StartsWith("Parameter data for: IC 1")) //This exactly DSP only contain 1 IC.
                    {
                        // The key joins cell and parameter name with a dot, so cell "Gain1" with
                        // parameter "step" goes under "Gain1.step". A repeated pair replaces the
                        // earlier entry.
                        string k = ssd.CellName + "." + ssd.ParameterName;
                        Objects.SystemDictionaries.SigmaStudioDSP.SystemDictionary[k] = ssd;
                        break;
                    }
                    else
                    {

                        // Splitting on " = " puts the value in temp[1]; for "Cell Name = Mute1"
                        // that value is "Mute1".
                        string[] temp = s.Split(new string[] { " = " }, StringSplitOptions.RemoveEmptyEntries);
                        if (s.StartsWith("Cell Name"))
                        {
                            if (ssd != null)
                            {
                                string k = ssd.CellName + "." + ssd.ParameterName;
                                Objects.SystemDictionaries.SigmaStudioDSP.SystemDictionary[k] = ssd;
                            }
                            ssd = new SigmaStudioDSPObject();
                            ssd.CellName = temp[1];
                        }
                        else if (s.StartsWith("Parameter Name"))
                        {
                            ssd.ParameterName = temp[1];
                        }
                        else if (s.StartsWith("Parameter Address"))
                        {
                            // The address is parsed as decimal and kept as four uppercase hex
                            // digits: "26" becomes 26 and then "001A". Text outside the Int16
                            // range throws OverflowException.
                            ssd.ParameterAddress = String.Format("{0:X4}", Convert.ToInt16(temp[1], 10));
                        }
                        else if (s.StartsWith("Parameter Value")) { }
                        else if (s.StartsWith("Parameter Data")) { }
                        else if (s.StartsWith("0x"))
                        {
                            // Each data line starting with 0x adds one to the size, so three such
                            // lines raise ParameterSize by 3.
                            ssd.ParameterSize++;
                        }
                    }
                }
            }

        }
        void InitializeDictionary_DeviceModels()
        {
            // The first pass reads Kv and Ki for each Amp element and stores them under
            // Model.Amp.<name>.Kv and Model.Amp.<name>.Ki.
            using (XmlTextReader xmlReader = new XmlTextReader("inventory.xml"))
            {
                // With no resolver, external DTDs or entities that the file references are not
                // fetched.
                xmlReader.XmlResolver = null;
                // The loop starts only if a Series is found, then a Unit after it, then an Amp
                // sibling of that Unit; otherwise no amp entries are added.
                if (xmlReader.ReadToFollowing("Series") && xmlReader.ReadToFollowing("Unit") && xmlReader.ReadToNextSibling("Amp"))
                    do
                    {
                        if (xmlReader.ReadToFollowing("Name"))
                        {
                            // Read moves from the Name element to its text node, whose Value is
                            // the amp name. The Kv and Ki steps below use the same move.
                            xmlReader.Read();
                            string ampName = xmlReader.Value; //BP18
                            Configuration c1 = new Configuration("Amp Model", xmlReader.Value, DALROTO.Objects.LogRegistry.Instance);
                            xmlReader.ReadToFollowing("Kv");
                            xmlReader.Read();
                            Objects.Device.Attribute a = c1.Attributes["Amp Model.Kv"];
                            a.Value = xmlReader.Value;
                            // For an amp named BP18 this key is "Model.Amp.BP18.Kv".
                            DALROTO.Objects.SystemDictionaries.DeviceModels.SystemDictionary["Model.Amp." + ampName + ".Kv"] = a;
                            xmlReader.ReadToFollowing("Ki");
                            xmlReader.Read();
                            a = c1.Attributes["Amp Model.Ki"];
                            a.Value = xmlReader.Value;
                            DALROTO.Objects.SystemDictionaries.DeviceModels.SystemDictionary["Model.Amp." + ampName + ".Ki"] = a;
                        }
                    }
                    while (xmlReader.ReadToFollowing("Amp"));
            }

            // The second pass reopens the file from the start and walks every Unit of every
            // Series, turning each child element's text into a Device Model attribute.
            using (XmlTextReader xmlReader = new XmlTextReader("inventory.xml"))
            {
                xmlReader.XmlResolver = null;

                while (xmlReader.ReadToFollowing("Series"))
                {
                    string seriesName = xmlReader.GetAttribute("Name");
                    // Read steps into the Series content so that ReadToNextSibling can find the
                    // Unit elements among its children.
                    xmlReader.Read();
                    while (xmlReader.ReadToNextSibling("Unit"))
                    {
                        Configuration c = null;
                        string seriesList = "";
                        string currentElement = null;
                        // Nodes are read until the Unit's end tag. currentElement holds the name
                        // of the last opened element, so each text node knows which field it
                        // fills.
                        while (xmlReader.Read())
                        {
                            if (xmlReader.NodeType == XmlNodeType.Element)
                            {
                                currentElement = xmlReader.Name;
                            }
                            else if (xmlReader.NodeType == XmlNodeType.Text)
                            {
                                // The first text node in a Unit names the configuration and is
                                // kept as the model list, whatever element holds it.
                                if (c == null)
                                {
                                    seriesList = xmlReader.Value;
                                    c = new Configuration("Device Model", xmlReader.Value, DALROTO.Objects.LogRegistry.Instance);
                                }
                                if (currentElement == "Amp")
                                {
                                    // A failed lookup of the named amp configuration is swallowed,
                                    // so a Unit whose amp is unknown still loads its other fields.
                                    try
                                    {
                                        ((DALROTOObject)c).RelateObject(DALROTO.Objects.LogRegistry.Instance[typeof(Configuration)]["Amp Model " + xmlReader.Value]);
                                    }
                                    catch { };
                                }
                                // The same Attribute object is stored under every key below, so a
                                // later change to its value shows through all of them.
                                Objects.Device.Attribute sa = c.Attributes["Device Model." + currentElement];
                                sa.Value = xmlReader.Value;
                                ((DALROTOObject)c).RelateObject(sa);
                                // A model list "X10::X20" gives two models. Element "Power" in
                                // series "S1" then yields "Series.All.Model.Device.X10.Power" and
                                // "Series.S1.Model.Device.X10.Power", plus the same two keys for
                                // X20.
                                string[] modelList = seriesList.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (var m in modelList)
                                {
                                    SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + m + "." + currentElement] = sa;
                                    SystemDictionaries.DeviceModels.SystemDictionary["Series." + seriesName + ".Model.Device." + m + "." + currentElement] = sa;
                                }
                            }
                            else if (xmlReader.NodeType == XmlNodeType.EndElement)
                            {
                                // Breaking at the Unit end tag leaves the reader there, so the
                                // outer ReadToNextSibling moves on to the next Unit.
                                if (xmlReader.Name == "Unit")
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        void InitializeDictionary_OIDsFromTXT()
        {
            // Copies the Name, SNMP Object ID and Attributes lines to CobraNetOIDs.txt and builds
            // one coefficient per record. oname, oid, dimension and isRead carry across lines
            // until an Attributes line uses them and resets them.
            StreamReader sr = new StreamReader("CobraNetOIDsToParse.txt");
            StreamWriter sw = new StreamWriter("CobraNetOIDs.txt");
            string oname = "";
            bool isRead = true;
            string oid = "";
            int dimension = 0;
            while (!sr.EndOfStream)
            {
                string s = sr.ReadLine();
                // The case-insensitive match plus Substring(5) keeps the text after "Name ".
                if (s.StartsWith("Name ", StringComparison.CurrentCultureIgnoreCase))
                {
                    oname = s.Substring(5);
                    sw.WriteLine(s);
                }
                if (s.StartsWith("SNMP Object ID", StringComparison.CurrentCultureIgnoreCase))
                {
                    // A line without the 1.3.6. marker leaves oid empty, so that record adds no
                    // coefficient.
                    if (s.IndexOf("1.3.6.") != -1)
                    {
                        oid = s.Substring(s.IndexOf("1.3.6."));
                        if (oid.IndexOf(".m") != -1)
                        {
                            dimension += 1;
                        }
                        if (oid.IndexOf(".n") != -1)
                        {
                            dimension += 1;
                            oid = oid.Remove(oid.IndexOf(".n"));
                        }
                        if (oid.IndexOf(".m") != -1)
                        {
                            oid = oid.Remove(oid.IndexOf(".m"));
                        }
                        if (dimension == 0)
                        {
                            oid += ".0"; // Zero-Dimension Coefficient
                        }
                    }
                    sw.WriteLine(s);
                }
                if (s.StartsWith("Attributes ", StringComparison.CurrentCultureIgnoreCase))
                {
                    // An Attributes line containing "rite", as in Write, sets isRead to false;
                    // otherwise it stays true.
                    if (s.Contains("rite"))
                    {
                        isRead = false;
                    }
                    if (!String.IsNullOrEmpty(oid))
                    {
                        DSPDevice.Coefficient c = new DSPDevice.Coefficient(oid, "CobraNet." + oname, dimension, isRead, null);
                        Objects.SystemDictionaries.DSPDeviceCoefficients.SystemDictionary[oid] = c;
                        // A null result means no list exists yet for this attribute name. The OID
                        // is appended only once, so a repeated record does not duplicate it.
                        List<string> l = Objects.SystemDictionaries.OIDs.SystemDictionary[c.DeviceAttributeName];
                        if (l == null)
                        {
                            l = new List<string>();
                        }
                        if (!l.Contains(oid))
                        {
                            l.Add(oid);
                        }
                        Objects.SystemDictionaries.OIDs.SystemDictionary[c.DeviceAttributeName] = l;
                    }
                    // Resetting here makes each record end at its Attributes line, even when that
                    // record added nothing.
                    oname = "";
                    isRead = true;
                    oid = "";
                    dimension = 0;
                    sw.WriteLine(s);
                }
            }
            // The writer is closed before the reader, once the whole listing has been read.
            sw.Close(); sw.Dispose();
            sr.Close(); sr.Dispose();
        }
        void InitializeDictionary_OIDsFromXMLDirectory(string _directory_name)
        {
            // Files in a folder are handled before its subfolders, and the subfolders are walked
            // depth-first.
            foreach (string files in Directory.GetFiles(_directory_name, "*.xml", SearchOption.TopDirectoryOnly))
            {
                ProcessXMLFile_OIDs(files);
            }
            foreach (string dirs in Directory.GetDirectories(_directory_name))
            {
                InitializeDictionary_OIDsFromXMLDirectory(dirs);
            }
        }

        private void ProcessXMLFile_OIDs(string _file_name)
        {
            using (XmlTextReader xmlReader = new XmlTextReader(_file_name))
            {
                xmlReader.XmlResolver = null;
                // prefix is set once per file, from the first coefficient found. Later
                // coefficients in the same file add no prefixes.
                string prefix = null;
                while (xmlReader.ReadToFollowing("device"))
                {
                    // MoveToAttribute leaves the reader on that attribute, whose Value is read
                    // next.
                    xmlReader.MoveToAttribute("id");
                    string did = xmlReader.Value;
                    xmlReader.MoveToAttribute("type");
                    string t = xmlReader.Value;
                    xmlReader.MoveToAttribute("title");
                    string title = xmlReader.Value;
                    xmlReader.MoveToAttribute("path");
                    string path = xmlReader.Value;
                    DSPDevice d = new DSPDevice(did, t, title, path);
                    // ReadToDescendant is bounded by the device, so a device with no coefficient
                    // adds none. ReadToNextSibling keeps the loop within one parent.
                    xmlReader.MoveToElement();
                    if (xmlReader.ReadToDescendant("coefficient"))
                    {
                        do
                        {
                            xmlReader.MoveToAttribute("oid");
                            string oid = xmlReader.Value;
                            if (prefix == null)
                            {
                                var oidcomponents = oid.Split(new char[] { '.' });
                                // Dropping the last four components gives the prefix, so
                                // "1.2.3.4.5.6.7" becomes "1.2.3". The prefix is added to Prefixes
                                // only if it is not already there.
                                oidcomponents = oidcomponents.Take(oidcomponents.Length - 4).ToArray();
                                prefix = String.Join(".", oidcomponents);
                                if (!Objects.SystemDictionaries.OIDs.SystemDictionary.Prefixes.Contains(prefix))
                                {
                                    Objects.SystemDictionaries.OIDs.SystemDictionary.Prefixes.Add(prefix);
                                }
                            }
                            xmlReader.MoveToAttribute("name");
                            string oname = xmlReader.Value;
                            xmlReader.MoveToAttribute("mode");
                            // Only mode "RO" gives true; any other value gives false. Every
                            // coefficient read from XML has dimension 0 and is linked to its
                            // device.
                            Boolean isRead = xmlReader.Value == "RO" ? true : false;
                            DSPDevice.Coefficient c = new DSPDevice.Coefficient(oid, oname, 0, isRead, d);
                            Objects.SystemDictionaries.DSPDeviceCoefficients.SystemDictionary[oid] = c;
                            // As in the text loader, a null list is replaced by a new one, and
                            // each OID is added at most once per attribute name.
                            List<string> l = Objects.SystemDictionaries.OIDs.SystemDictionary[c.DeviceAttributeName];
                            if (l == null)
                            {
                                l = new List<string>();
                            }
                            if (!l.Contains(oid))
                            {
                                l.Add(oid);
                            }
                            Objects.SystemDictionaries.OIDs.SystemDictionary[c.DeviceAttributeName] = l;
                        } while (xmlReader.ReadToNextSibling("coefficient"));
                    }
                }
            }
        }

    }
}
