namespace JianYingSRT
{
    public class JyProject
    {
    }

    /// <summary>
    /// One entry of all_draft_store in the draft folder's root meta file.
    /// </summary>
    public class JyProjectSub
    {
        public string draft_cover { get; set; }
        public string draft_fold_path { get; set; }
        public string draft_id { get; set; }
        public string draft_json_file { get; set; }
        public string draft_name { get; set; }
        public string draft_root_path { get; set; }
        public string tm_draft_create { get; set; }
        public string tm_draft_modified { get; set; }
        public string tm_duration { get; set; }
    }
}
