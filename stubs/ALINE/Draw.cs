// Stand-in for ALINE's Draw (namespace Drawing; the package is not available here): immediate-mode
// debug drawing of lines, circles, arrows and labels in the scene and game views. There is no
// renderer here, so every call draws nothing.
using System;
using UnityEngine;

namespace Drawing
{
    public static class Draw
    {
        /// <summary>The scope InLocalSpace returns: the shapes drawn inside it take the transform's space.</summary>
        public struct ScopeMatrix : IDisposable
        {
            public void Dispose()
            {
            }
        }

        /// <summary>The builder for shapes shown in the game view too, not only in the editor.</summary>
        public static CommandBuilder ingame => new CommandBuilder();

        public static ScopeMatrix InLocalSpace(Transform transform)
        {
            return new ScopeMatrix();
        }

        public static void Line(Vector3 a, Vector3 b, Color color)
        {
        }

        public static void Arrowhead(Vector3 center, Vector3 direction, float radius, Color color)
        {
        }

        public static void ArrowheadArc(Vector3 origin, Vector3 direction, float offset, Color color)
        {
        }

        public static void CircleXZ(Vector3 center, float radius, Color color)
        {
        }

        public static void CircleXZ(Vector3 center, float radius, float startAngle, float endAngle, Color color)
        {
        }

        public static void WireCylinder(Vector3 bottom, Vector3 up, float height, float radius, Color color)
        {
        }

        public static void WireBox(Vector3 center, Vector3 size)
        {
        }

        public static void Label2D(Vector3 position, string text, float sizeInPixels, LabelAlignment alignment, Color color)
        {
        }
    }
}
