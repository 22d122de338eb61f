/*
 * Writes empty files for video abc with itags 22 and 18, points YouTube.ServiceUrl at a local
 * VideoInfoService, and steps DoPlayVideo to its end. The itag-18 file's URL must be the one
 * played, even though 22 is listed first.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// DoPlayVideo against the video-info service's replacement in stubs/.
/// </summary>
public class YouTubeTests {
    [Fact]
    public void PlaysTheItag18Stream() {
        var folder = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(folder, "abc.22.mp4"), "");
        File.WriteAllText(Path.Combine(folder, "abc.18.mp4"), "");
        using var service = new VideoInfoService(folder);
        YouTube.ServiceUrl = service.Url;
        string Play(string videoId) => ComponentTests.Output(() => {
            // MoveNext is called until it returns false, so the coroutine runs at once and none of
            // its yields take any time.
            for (var coroutine = YouTube.DoPlayVideo(videoId); coroutine.MoveNext();) {
            }
        });
        var played = new Uri(Path.Combine(folder, "abc.18.mp4")).AbsoluteUri;
        Assert.Equal("Playing full screen: " + played + Environment.NewLine, Play("abc"));
        // No file matches xyz, so the service answers status=fail and nothing is played.
        Assert.Equal("", Play("xyz"));
    }
}
