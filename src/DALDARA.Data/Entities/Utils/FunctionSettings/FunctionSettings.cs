/*
 * Describes one function entry, with a Pcm reference, a function type, a name, data text and a
 * description, and loads it from an XML file through XmlSerializer.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using DALDARA.Data.Entities.Utils.UtilPcm;
using DALDARA.Data.Entities.Utils.UtilPcmFunction;

namespace DALDARA.Data.Entities.Utils.FunctionSettings
{
    public class FunctionSettings
    {
        public UtilPcm.UtilPcm Pcm { get; set; }
        public UtilFunctionTypes Type { get; set; }
        public string Name { get; set; }
        public string Data { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Any exception while opening or parsing the file is swallowed and turned into null, so
        /// callers must handle a null result rather than an exception.
        /// </summary>
        public static FunctionSettings Load(string filename)
        {
            FunctionSettings settings = null;

            try
            {
                var serializer = new XmlSerializer(typeof(FunctionSettings));
                using (var reader = new StreamReader(filename))
                {
                    settings = serializer.Deserialize(reader) as FunctionSettings;
                }
            }
            catch
            {
                return null;
            }

            return settings;
        }
    }
}
