/*
 * Writes each vertex's position, shifted by a serialized offset, into the second UV channel of a
 * UI Graphic's mesh. A shader can then read where each vertex sits from that channel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenveVia.Temple.UI {

    [AddComponentMenu("UI/Effects/Position Offset As UV1", 16), RequireComponent(typeof(Graphic))]
    public class PositionOffsetAsUV1 : BaseMeshEffect {

        [SerializeField]
        Vector2                     _offset;

        public override void ModifyMesh( VertexHelper vh ) {

            // One vertex is reused for every index, because PopulateUIVertex overwrites it with
            // the stored data on each pass.
            UIVertex vertex = new UIVertex();

            for( int i = 0; i < vh.currentVertCount; i++ ) {
                vh.PopulateUIVertex( ref vertex, i );
                // A vertex at (10, 5) with an offset of (2, 1) gets uv1 = (8, 4).
                vertex.uv1      = new Vector2( vertex.position.x - _offset.x, vertex.position.y - _offset.y );
                vh.SetUIVertex( vertex, i );
            }

        }

    }

}
