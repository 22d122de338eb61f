// Stand-in for Unity's UI, its serialization attributes and TextMesh Pro, which do not run here:
// only the members that src/, the example and the tests call. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
    /// <summary>A UI element with a size.</summary>
    public class Graphic : MonoBehaviour {
        public Vector2 size { get; set; }
    }

    /// <summary>A legacy UI text.</summary>
    public class Text : Graphic {
        public string text { get; set; }
    }

    /// <summary>A UI image that shows a sprite.</summary>
    public class Image : Graphic {
        public Sprite sprite { get; set; }

        /// <summary>Sizes the Image to its sprite's pixel size; without a sprite it does nothing.</summary>
        public void SetNativeSize() {
            if (sprite) {
                size = sprite.size;
            }
        }
    }

    /// <summary>A component that changes a Graphic's mesh when it is rebuilt.</summary>
    public abstract class BaseMeshEffect : MonoBehaviour {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>The vertices of a mesh being built.</summary>
    public class VertexHelper {
        private readonly List<UIVertex> _vertices = new List<UIVertex>();

        public int currentVertCount => _vertices.Count;

        public void AddVert(UIVertex vertex) => _vertices.Add(vertex);

        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = _vertices[i];

        public void SetUIVertex(UIVertex vertex, int i) => _vertices[i] = vertex;
    }
}

namespace UnityEngine.Serialization {
    /// <summary>Names the field's former name in saved scenes.</summary>
    public class FormerlySerializedAs : Attribute {
        public FormerlySerializedAs(string oldName) {
        }
    }
}

namespace TMPro {
    /// <summary>A TextMesh Pro text.</summary>
    public class TMP_Text : UnityEngine.UI.Graphic {
        public string text { get; set; }
    }
}
