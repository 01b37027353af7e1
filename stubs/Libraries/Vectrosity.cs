// Stand-in for Vectrosity (VectorLine, LineType, Joins): lines keep their points; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous }

    public enum Joins { Fill }

    public class VectorLine
    {
        public List<Vector3> points3;
        public bool active = true;

        public VectorLine(string name, List<Vector3> points, float width)
        {
            points3 = points;
        }

        public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType, Joins joins) : this(name, points, width) { }

        /// <summary>
        /// Draws nothing in this stub, unlike Vectrosity, whose Draw renders the line.
        /// </summary>
        public void Draw() { }

        public static void SetCamera3D(Camera camera) { }
    }
}
