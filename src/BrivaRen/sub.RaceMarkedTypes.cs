/*
 * Data-only classes that mirror JSON records for Newtonsoft.Json: wrappers with a Data list, and
 * record classes whose property names match the JSON keys. They contain no logic; JsonConvert
 * fills the public setters and leaves absent keys null or 0.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace BrivaRen
{
    partial class sub
    {
        public partial class JSONMarkeds1_List
        {
            public string racecode { get; set; }

            public string sysid { get; set; }

            public string loftname { get; set; }
        }

        public class JSONRaces1
        {
            public List<JSONRaces1_List> Data { get; set; }
        }

        public class JSONRaces1_List
        {
            /// <summary>
            /// autoinx is the only member here that is not a string, so its JSON value must convert
            /// to an int; the other members keep the JSON text, with numbers read as strings.
            /// </summary>
            public int autoinx { get; set; }
            public string liberdate { get; set; }
            public string libertime { get; set; }
            public string cutoffdate { get; set; }
            public string cutofftime { get; set; }
            public string flydist { get; set; }
            public string flyunit { get; set; }
            public string racecode { get; set; }
            public string sysid { get; set; }
            public string username { get; set; }
        }

        public class JSONBatchMarkeds
        {
            public List<JSONBatchMarkeds_List> Data { get; set; }
        }

        public class JSONBatchMarkeds_List
        {
            /// <summary>
            /// Every member of a batch record is a string, including id and the date and time
            /// fields, so no parsing happens during deserialization.
            /// </summary>
            public string id { get; set; }
            public string loftno { get; set; }
            public string pringno { get; set; }
            public string ringno { get; set; }
            public string uid { get; set; }
            public string random { get; set; }
            public string libercode { get; set; }
            public string liberdate { get; set; }
            public string racecode { get; set; }
            public string marktime { get; set; }
            public string sex { get; set; }
            public string colorcode { get; set; }
            public string nom { get; set; }
            public string regnumber { get; set; }
            public string sysid { get; set; }
            public string sid { get; set; }
            public string feed { get; set; }

            public string loftname { get; set; }
        }

    }
}
