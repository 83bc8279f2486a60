/*
 * Typed shapes for a draft's subtitle data: a track holding segments, each segment placing one
 * text material on the timeline, plus the text's styling and an animations entry. Clip, flip,
 * scale and time-range objects nest as the draft's JSON does, so a serializer maps each property
 * to its same-named key. GetSrtTracks reads these same keys from the raw JSON: tracks of type
 * text, a segment's material_id matched to a text's id, and target_timerange for the cue times.
 */
using System.Collections.Generic;

namespace JianYingSRT
{
    // The subtitle track that ImportantSrtFile writes into the draft; the member names are the
    // draft's JSON keys.
    public class JyCusZiMuTrack
    {
        public int flag { get; set; }
        public string id { get; set; }
        /// <summary>
        /// Segments need not be in time order, since GetSrtTracks sorts them by
        /// target_timerange.start.
        /// </summary>
        public List<JyCusZiMuTrackSegment> segments { get; set; }
        /// <summary>
        /// GetSrtTracks reads only tracks whose type is "text", so any other value leaves the track
        /// out of SRT export.
        /// </summary>
        public string type { get; set; }
    }

    /// <summary>
    /// One subtitle cue on the track.
    /// </summary>
    public class JyCusZiMuTrackSegment
    {
        public bool cartoon { get; set; }
        public JyCusZiMuTrackSegmentClip clip { get; set; }
        public bool enable_adjust { get; set; }
        public bool enable_lut { get; set; }
        public string[] extra_material_ids { get; set; }
        public string[] extra_material_refs { get; set; }
        public string group_id { get; set; }
        public string id { get; set; }
        public bool intensifies_audio { get; set; }
        public bool is_tone_modify { get; set; }
        public string[] keyframe_refs { get; set; }
        public int last_nonzero_volume { get; set; }
        /// <summary>
        /// This must equal the id of a JyCusZiMuText in the draft's materials.texts. A segment
        /// whose material_id matches no text is dropped from SRT export.
        /// </summary>
        public string material_id { get; set; }
        public int render_index { get; set; }
        public bool reverse { get; set; }
        public JyCusZiMuTrackSegmentTimerange source_timerange { get; set; }
        public int speed { get; set; }
        /// <summary>
        /// Where the segment sits on the output timeline, in microseconds: start 500000 with
        /// duration 2000000 becomes the cue 00:00:00,500 --&gt; 00:00:02,500.
        /// </summary>
        public JyCusZiMuTrackSegmentTimerange target_timerange { get; set; }
        public bool visible { get; set; }
        public int volume { get; set; }
    }

    /// <summary>
    /// A segment's clip.
    /// </summary>
    public class JyCusZiMuTrackSegmentClip
    {
        public float alpha { get; set; }
        public JyCusZiMuTrackSegmentFlip flip { get; set; }
        public float rotation { get; set; }
        public JyCusZiMuTrackSegmentScale scale { get; set; }
        public JyCusZiMuTrackSegmentTransform transform { get; set; }
    }

    public class JyCusZiMuTrackSegmentFlip
    {
        public bool horizontal { get; set; }
        public bool vertical { get; set; }
    }

    public class JyCusZiMuTrackSegmentScale
    {
        public double x { get; set; }
        public double y { get; set; }
    }

    public class JyCusZiMuTrackSegmentTransform
    {
        public double x { get; set; }
        public double y { get; set; }
    }

    /// <summary>
    /// A time range in microseconds.
    /// </summary>
    public class JyCusZiMuTrackSegmentTimerange
    {
        /// <summary>
        /// The SRT end time is start + duration. These values need long, because one hour is
        /// already 3600000000 microseconds, beyond int's maximum of 2147483647.
        /// </summary>
        public long duration { get; set; }
        public long start { get; set; }
    }

    public class JyCusZiMuAnimations
    {
        public string[] animations { get; set; }
        public string id { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// A text material that segments reference by its id. Its content is what lands in a cue's text
    /// line.
    /// </summary>
    public class JyCusZiMuText
    {
        public int alignment { get; set; }
        public float background_alpha { get; set; }
        public string background_color { get; set; }
        public int bold_width { get; set; }
        public string border_color { get; set; }
        public float border_width { get; set; }
        public int check_flag { get; set; }
        /// <summary>
        /// This is copied into the SRT unchanged, so a line break inside it gives a multi-line cue.
        /// </summary>
        public string content { get; set; }
        public string font_category_id { get; set; }
        public string font_category_name { get; set; }
        public string font_id { get; set; }
        public string font_name { get; set; }
        public string font_path { get; set; }
        public string font_resource_id { get; set; }
        public float font_size { get; set; }
        public string font_title { get; set; }
        public string font_url { get; set; }
        public bool has_shadow { get; set; }
        public string id { get; set; }
        public float initial_scale { get; set; }
        public int italic_degree { get; set; }
        public string ktv_color { get; set; }
        public int layer_weight { get; set; }
        public float letter_spacing { get; set; }
        public float line_spacing { get; set; }
        public float shadow_alpha { get; set; }
        public float shadow_angle { get; set; }
        public string shadow_color { get; set; }
        public float shadow_distance { get; set; }
        public JyCusZiMuTextShadowPoint shadow_point { get; set; }
        public float shadow_smoothing { get; set; }
        public bool shape_clip_x { get; set; }
        public bool shape_clip_y { get; set; }
        public string style_name { get; set; }
        public int sub_type { get; set; }
        public float text_alpha { get; set; }
        public string text_color { get; set; }
        public int text_size { get; set; }
        public string[] text_to_audio_ids { get; set; }
        public string type { get; set; }
        public int typesetting { get; set; }
        public bool underline { get; set; }
        public float underline_offset { get; set; }
        public float underline_width { get; set; }
        public bool use_effect_default_color { get; set; }
    }

    public class JyCusZiMuTextShadowPoint
    {
        public double x { get; set; }
        public double y { get; set; }
    }
}
