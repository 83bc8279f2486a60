/*
 * xUnit checks of CommonHelper.GetSrtTracks against small draft files written to temp paths. One
 * test builds mixed tracks and checks the exact SRT text and values. The other checks a draft
 * without text tracks, and a file that isn't JSON.
 */
using JianYingSRT;
using System;
using System.IO;
using Xunit;

namespace JianYingSRT.Tests
{
    public class CommonHelperTests
    {
        static string WriteDraft(string json)
        {
            string draftJsonFile = Path.GetTempFileName();
            // Single quotes become double quotes so the test JSON fits in a verbatim string, which
            // means test content can't hold an apostrophe.
            File.WriteAllText(draftJsonFile, json.Replace('\'', '"'));
            return draftJsonFile;
        }

        static string Lines(params string[] lines)
        {
            // Lines are joined with Environment.NewLine, the separator GetSrtTracks uses, so the
            // expected text matches on any platform.
            return string.Join(Environment.NewLine, lines);
        }

        [Fact]
        public void GetSrtTracksGivesEachTextTrackAsSrtInTimeOrder()
        {
            string draftJsonFile = WriteDraft(@"{
  'materials': {
    'texts': [
      { 'id': 't1', 'content': '你好' },
      { 'id': 't2', 'content': 'world' },
      { 'id': 't3', 'content': 'second track' }
    ],
    'videos': [ { 'id': 'v1' } ]
  },
  'tracks': [
    { 'type': 'video', 'segments': [
      { 'material_id': 'v1', 'target_timerange': { 'start': 0, 'duration': 5000000 } } ] },
    { 'type': 'text', 'segments': [
      { 'material_id': 't2', 'target_timerange': { 'start': 3723004000, 'duration': 1500000 } },
      { 'material_id': 't1', 'target_timerange': { 'start': 500000, 'duration': 2000000 } },
      { 'material_id': 'v1', 'target_timerange': { 'start': 0, 'duration': 1000000 } } ] },
    { 'type': 'text', 'segments': [
      { 'material_id': 't3', 'target_timerange': { 'start': 0, 'duration': 1000000 } } ] }
  ]
}");

            var tracks = CommonHelper.GetSrtTracks(draftJsonFile);

            Assert.Equal(2, tracks.Count);
            // Cues are sorted by start, so t1 comes before t2, and the v1 segment is dropped
            // because v1 isn't a text. 3723004000 µs is 1 h 2 min 3.004 s, and adding 1500000
            // gives 01:02:04,504. The last cue's blank line gives two trailing empty entries.
            Assert.Equal(Lines(
                "1", "00:00:00,500 --> 00:00:02,500", "你好", "",
                "2", "01:02:03,004 --> 01:02:04,504", "world", "", ""), tracks[0].Key);
            // Two cues give a Value of 3, the cue count plus one.
            Assert.Equal(3, tracks[0].Value);
            Assert.Equal(Lines("1", "00:00:00,000 --> 00:00:01,000", "second track", "", ""), tracks[1].Key);
            Assert.Equal(2, tracks[1].Value);
        }

        [Fact]
        public void GetSrtTracksGivesNothingWithoutTextTrackAndThrowsOnBadFile()
        {
            string draftJsonFile = WriteDraft(@"{
  'materials': { 'texts': [ { 'id': 't1', 'content': 'unused' } ] },
  'tracks': [ { 'type': 'video', 'segments': [
    { 'material_id': 'v1', 'target_timerange': { 'start': 0, 'duration': 1000000 } } ] } ]
}");

            // A text material with no text track yields no pair at all.
            Assert.Empty(CommonHelper.GetSrtTracks(draftJsonFile));
            // JObject.Parse throws on a file that isn't JSON.
            Assert.ThrowsAny<Exception>(() => CommonHelper.GetSrtTracks(WriteDraft("not json")));
        }
    }
}
