/*
 * Builds a table for one form that maps each lowercased control name to its caption, from
 * Language/<pack>/Language.xml, where the pack comes from application settings. Any failure
 * opening, parsing or querying the file returns null, which MultiLanguage treats as "leave the
 * form as designed". Failures on single entries are skipped.
 */
using System;
using System.Collections;
using System.Xml;

namespace BrivaRen
{
  class ReadXMLText
    {
      public static Hashtable Read(string frmName)
        {                  
            try
            {
                string filename = "Language";
                Hashtable hashText = new Hashtable();
                XmlReader reader = null;
                string languagePack = Properties.Settings.Default.languagePack.ToString();
                //顯示語系方式                  
                reader = new XmlTextReader(@"Language/" + languagePack + "/" + filename + ".xml") { XmlResolver = null };
                XmlDocument doc = new XmlDocument();
                doc.Load(reader);
                XmlNode root = doc.DocumentElement;
                //取出所有屬性
                XmlNodeList nodeList = root.SelectNodes("Form[Name='" + frmName + "']/Controls/Control");
                foreach (XmlNode node in nodeList)
                {
                    try
                    {               
                        XmlNode nodename = node.SelectSingleNode("@name");
                        XmlNode nodetext = node.SelectSingleNode("@text"); 
                      
                        if (nodename != null)
                        {
                            // Hashtable.Add throws on a duplicate lowercased name, so the first
                            // entry wins. A missing text attribute leaves nodetext null and throws
                            // too; both are swallowed by the inner catch.
                            hashText.Add(nodename.InnerText.ToLower(), nodetext.InnerText);
                        }
                    }
                    catch
                    {

                    }
                }

                reader.Close();
                return hashText;
            }
            catch
            {
                return null;
            }
        }
    }
}
