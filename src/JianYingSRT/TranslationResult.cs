namespace JianYingSRT
{
    /// <summary>
    /// Baidu's translate reply, e.g. {"from":"en","to":"zh","trans_result":[{"src":"hello","dst":"你好"}]}.
    /// </summary>
    public class TranslationResult
    {
        public Translation[] Trans_result { get; set; }
    }

    public class Translation
    {
        public string Dst { get; set; }
    }
}
