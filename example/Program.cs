using System;
using FenveVia.Temple.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for one small scene: creates its objects, sets their serialized fields as the
/// scene would, runs Awake and Start, and prints what it shows in each language given.
/// "video &lt;folder&gt; &lt;id&gt;" plays a video through the video-info service's replacement instead.
/// </summary>
public static class Program {
    public static void Main(string[] args) {
        if (args.Length == 3 && args[0] == "video") {
            using (var service = new VideoInfoService(args[1])) {
                YouTube.ServiceUrl = service.Url;
                for (var coroutine = YouTube.DoPlayVideo(args[2]); coroutine.MoveNext();) {
                }
            }
            return;
        }

        var title = new GameObject();
        var titleText = title.AddComponent<Text>();
        title.AddComponent<TextLocalizer>().SetSerializedField("_tag", "[TITLE]");
        var score = new GameObject();
        var scoreText = score.AddComponent<TMP_Text>();
        var scoreLocalizer = score.AddComponent<TextLocalizer>();
        scoreLocalizer.SetSerializedField("_tag", "[SCORE]");
        var flag = new GameObject();
        var flagImage = flag.AddComponent<Image>();
        var flagLocalizer = flag.AddComponent<ImageLocalizer>();
        string[] sprites = { "English", "ChineseHK", "ChineseTW", "Korean", "Japanese", "SimpleChinese" };
        for (int i = 0; i < sprites.Length; i++) {
            flagLocalizer.SetSerializedField("_sprite" + sprites[i], new Sprite(sprites[i], 32 + 16 * i, 16 + 8 * i));
        }
        var panel = new GameObject();
        panel.AddComponent<Graphic>();
        panel.AddComponent<PositionOffsetAsUV1>().SetSerializedField("_offset", new Vector2(20, 10));
        foreach (var gameObject in new[] { title, score, flag, panel }) {
            gameObject.SendMessage("Start");
        }

        // Unity's mesh rebuild: the Graphic's quad, then each mesh effect on it.
        var mesh = new VertexHelper();
        foreach (var corner in new[] { new Vector2(0, 0), new Vector2(0, 100), new Vector2(200, 100), new Vector2(200, 0) }) {
            mesh.AddVert(new UIVertex { position = corner });
        }
        panel.GetComponent<BaseMeshEffect>().ModifyMesh(mesh);

        for (int i = -1; i < args.Length; i++) {
            if (i >= 0) {
                Localizer.SetLanguage(args[i]);
            }
            scoreLocalizer.Localize(1200);
            Console.WriteLine("== " + Localizer.CurrentLanguageId);
            Console.WriteLine("Title text: " + titleText.text);
            Console.WriteLine("Score text: " + scoreText.text);
            Console.WriteLine("Flag: " + flagImage.sprite?.name + " " + flagImage.size);
            var vertex = new UIVertex();
            for (int v = 0; v < mesh.currentVertCount; v++) {
                mesh.PopulateUIVertex(ref vertex, v);
                Console.WriteLine("Panel vertex " + vertex.position + " uv1 " + vertex.uv1);
            }
        }
        Console.WriteLine(Localizer.LocalizeFile("[HELP]"));
    }
}
