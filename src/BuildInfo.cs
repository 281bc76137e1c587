/*
 * Declares the mod's name and version constants, leaving the company and download link fields
 * null.
 */
using ModThatIsNotMod;
using System;

namespace ButtonThingy
{
    public static class BuildInfo
    {
        public const string Name = "ButtonThingy";
        public const string Author = "Raldaren";
        public const string Company = null;
        public const string Version = "1.0.0";
        public const string DownloadLink = null;
    }
}
