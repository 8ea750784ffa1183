/*
 * Returns the alert text for a form and an alert code from the current language pack's
 * Language_alert.xml, or an empty string when no entry matches. Under the "alerts" root, groups
 * whose name attribute equals the form name (ignoring case) are searched. Inside them, the child
 * whose name attribute equals the code exactly (case-sensitive) supplies its value attribute.
 */
using System;
using System.Windows.Forms;
using System.Xml;
namespace BrivaRen
{
    class ReadXMLAlert
    {
        public static string Read(string alertcode,Form frm)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver keeps the XML loader from fetching external entities or DTDs.
            doc.XmlResolver = null;
            function.chkLanguageFile(true);
            string languagePack = Properties.Settings.Default.languagePack.ToString();
            doc.Load(@"Language/" + languagePack + "/Language_alert.xml");
            XmlNode root = doc.SelectSingleNode("alerts");
            //得到根節點所有子節點
            XmlNodeList nodeList = root.ChildNodes;
            string msg = "";
            foreach (XmlNode node in nodeList)
            {
                XmlElement e = (XmlElement)node;
                for (int i = 0; i < e.ChildNodes.Count; i++)
                {
                    // The form-name test sits inside the inner loop, so it is repeated for each
                    // child of a non-matching group without effect.
                    if (frm.Name.ToLower().Equals(e.GetAttribute("name").ToLower().ToString()))
                    {
                        if (e.ChildNodes[i].Attributes["name"].Value.ToString().Equals(alertcode))
                        {
                            msg = e.ChildNodes[i].Attributes["value"].Value.ToString();
                            // break leaves only the inner loop, so if several groups match the
                            // form, the last match found wins.
                            break;
                        }
                    }
                }
            }
            return msg;
        }
    }
}
