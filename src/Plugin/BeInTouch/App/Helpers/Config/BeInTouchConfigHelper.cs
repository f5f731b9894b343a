/*
 * Deserializes a single token setting from a per-release XML file with XmlSerializer.
 */
using System.IO;
using System.Xml.Serialization;

namespace Plugin.BeInTouch.App.Helpers.Config
{
    public class BeInTouchConfig
    {
        public string Token { get; set; }
    }

    public static class BeInTouchConfigHelper
    {
        /// <summary>
        /// Reads BeInTouch.{releaseType}.xml beside the plug-in's assembly.
        /// </summary>
        public static BeInTouchConfig Load(string releaseType)
        {
            string directory = Path.GetDirectoryName(typeof(BeInTouchConfigHelper).Assembly.Location);
            // File.OpenRead throws if the file is absent, and the using block closes the stream
            // once deserialization returns or fails.
            using (var stream = File.OpenRead(Path.Combine(directory, $"BeInTouch.{releaseType}.xml")))
            {
                // The root element must be BeInTouchConfig, and a missing Token element leaves
                // Token null.
                return (BeInTouchConfig)new XmlSerializer(typeof(BeInTouchConfig)).Deserialize(stream);
            }
        }
    }
}
