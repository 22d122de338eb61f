/*
 * Fetches the video-info response for a video id, finds the stream whose itag is "18" and plays
 * its URL full screen. DoPlayVideo must be run as a coroutine, since it waits on the web request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class YouTube {

  /// <summary>
  /// The address of the video-info service that DoPlayVideo asks.
  /// </summary>
  public static string ServiceUrl = "https://www.youtube.com";

  public static IEnumerator DoPlayVideo(string videoId) {
    var infoUrl = String.Format("{0}/get_video_info?&video_id={1}", ServiceUrl, videoId);
    var www = new WWW(infoUrl);
    yield return www;

    // The response is URL-encoded pairs joined by '&'. The stream map value is itself a
    // comma-separated list of such pair strings.
    var response = ParseMap(www.text, '&', '=');
    www.Dispose();
    // Without this key the coroutine ends and nothing plays.
    if (response.ContainsKey("url_encoded_fmt_stream_map")) {
      var streamList = response["url_encoded_fmt_stream_map"].Split(',');
      foreach (var stream in streamList) {
        var streamMap = ParseMap(stream, '&', '=');
        if (streamMap["itag"] == "18") {
          Handheld.PlayFullScreenMovie(streamMap["url"], Color.black);

          // Handheld.PlayFullScreenMovie seems to get interupted by the status bar if you're on iOS and it's frame 0
          if (Application.platform == RuntimePlatform.IPhonePlayer) {
            yield return new WaitForSeconds(0.5f);
          }

          // Only the first matching stream is played.
          break;
        }
      }
    }
  }

  static Dictionary<string, string> ParseMap(string input, char lineSeparator, char kvSeparator) {
    var dictionary = new Dictionary<string, string>();

    var entries = input.Split(lineSeparator);
    foreach (var entry in entries) {
      // The key is the text before the first separator and the value is everything after it,
      // unescaped, so "a=b=c" gives the key "a" and the value "b=c".
      var i = entry.IndexOf(kvSeparator);
      dictionary.Add(entry.Substring(0, i), WWW.UnEscapeURL(entry.Substring(i + 1)));
    }

    return dictionary;
  }
}
