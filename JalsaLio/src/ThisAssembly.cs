/*
 * Stamps the assembly version attributes and exposes git build metadata as constants: branch,
 * commit hash, commit count since the base tag, dirty flag, and the base and semantic version
 * parts.
 */
using System.Reflection;
[assembly: AssemblyFileVersion("4.1.116.0")]
[assembly: AssemblyInformationalVersion("4.1.125-staging+28f7210c2b80175cb21d5c659dab27543a45edea")]
[assembly: AssemblyVersion("4.1.116.0")]
[assembly: AssemblyProduct("v4.1.116")]
internal class ThisAssembly {
    public class Git {
        /// <summary>
        /// IsDirty and IsDirtyString carry the same flag, one as a bool and one as text.
        /// </summary>
        public const bool IsDirty = false;
        public const string IsDirtyString = "false";
        public const string Branch = @"master";
        public const string Commit = @"28f7210";
        public const string Sha = @"28f7210c2b80175cb21d5c659dab27543a45edea";
        /// <summary>
        /// Commits past BaseTag, matching the -9- part of Tag. BaseVersion patch 116 plus these 9
        /// equals the SemVer patch 125.
        /// </summary>
        public const string Commits = @"9";
        public const string Tag = @"v4.1.116-staging-9-g28f7210";
        public const string BaseTag = @"v4.1.116-staging";
        public class BaseVersion {
            public const string Major = @"4";
            public const string Minor = @"1";
            public const string Patch = @"116";
        }
        public class SemVer {
            public const string Major = @"4";
            public const string Minor = @"1";
            public const string Patch = @"125";
            public const string Label = @"staging";
            public const string DashLabel = @"-staging";
            public const string Source = @"Tag";
        }
    }
}
