// Stand-in for the video-info service that YouTube.DoPlayVideo asks, which can't be reached here.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Answers get_video_info?video_id=ID from a folder: each file named ID.&lt;itag&gt;.&lt;extension&gt;
/// is one stream of that video, highest itag first.
/// </summary>
public class VideoInfoService : IDisposable {
    private readonly HttpListener _listener = new HttpListener();
    private readonly string _folder;

    /// <summary>Starts the service on a free loopback port.</summary>
    public VideoInfoService(string folder) {
        _folder = Path.GetFullPath(folder);
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _listener.Prefixes.Add(Url + "/");
        _listener.Start();
        Task.Run(Serve);
    }

    /// <summary>The service's address, for YouTube.ServiceUrl.</summary>
    public string Url { get; }

    public void Dispose() {
        _listener.Close();
    }

    /// <summary>Answers each request until Dispose ends GetContextAsync with an exception.</summary>
    private async Task Serve() {
        while (true) {
            var context = await _listener.GetContextAsync();
            var body = Encoding.UTF8.GetBytes(Answer(context.Request.QueryString["video_id"] ?? ""));
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    private string Answer(string videoId) {
        var streams = Directory.GetFiles(_folder, videoId + ".*.*")
            .Select(file => (itag: Path.GetFileName(file).Split('.')[1], url: new Uri(file).AbsoluteUri))
            .Where(stream => int.TryParse(stream.itag, out _))
            .OrderByDescending(stream => int.Parse(stream.itag))
            .Select(stream => "itag=" + stream.itag + "&url=" + Uri.EscapeDataString(stream.url))
            .ToList();
        if (streams.Count == 0) {
            return "status=fail&reason=" + Uri.EscapeDataString("no stream of video " + videoId);
        }
        return "url_encoded_fmt_stream_map=" + Uri.EscapeDataString(string.Join(",", streams));
    }
}
