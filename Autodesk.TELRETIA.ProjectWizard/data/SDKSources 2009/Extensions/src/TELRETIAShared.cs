namespace TELRETIA.Extensions
{
    /// <summary>
    /// Source shared by every extension of the SDK; projects link it from the SDK sources.
    /// </summary>
    public static class TELRETIAShared
    {
        public const string EngineVersionName = "2009";
    }
}
