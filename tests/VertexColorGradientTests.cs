/*
 * Checks that VertexColorGradient, once its object is activated, recolours each target mesh by
 * vertex height using its gradient. It also checks that the shared mesh data stays untouched, and
 * that a component with nothing assigned can be activated without error.
 */
using System.Collections.Generic;
using ColorRush;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class VertexColorGradientTests
    {
        static MeshFilter Filter(Mesh shared)
        {
            var filter = new GameObject("mesh").AddComponent<MeshFilter>();
            filter.sharedMesh = shared;
            return filter;
        }

        static void Grey(float value, Color color)
        {
            // Compares only the RGB channels, each within one 8-bit step of 1/255.
            Assert.Equal(new[] { value, value, value }, new[] { color.r, color.g, color.b }, (a, b) => System.Math.Abs(a - b) < 1 / 255f);
        }

        [Fact]
        public void AwakeColoursTargetMeshesByHeightWhenActivated()
        {
            EngineLoop.Reset();
            var gradient = new Gradient();
            gradient.SetKeys(new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.black, 1f) },
                new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
            var shared = new Mesh { vertices = new[] { Vector3.zero, new Vector3(0, 1, 0), new Vector3(0, 4, 0) }, colors = new[] { Color.red, Color.red, Color.red } };
            var tall = Filter(shared);
            var flat = Filter(new Mesh { vertices = new[] { new Vector3(0, 2, 0), new Vector3(1, 2, 0) } });
            var go = new GameObject("gradient");
            // The components are added to inactive objects, so Awake runs only at SetActive(true),
            // after Gradient and TargetMeshes are set.
            go.SetActive(false);
            var component = go.AddComponent<VertexColorGradient>();
            component.Gradient = gradient;
            component.TargetMeshes = new List<MeshFilter> { tall, flat };
            var empty = new GameObject("empty");
            empty.SetActive(false);
            empty.AddComponent<VertexColorGradient>();

            go.SetActive(true);
            empty.SetActive(true);

            var colors = tall.mesh.colors;
            // Heights 0, 1 and 4 span 0..4, and the expected greys mean the gradient is sampled at
            // one minus the normalized height. So y = 1 gives 0.75, which is 25% white.
            Grey(0f, colors[0]);
            Grey(0.25f, colors[1]);
            Grey(1f, colors[2]);
            // The flat mesh has no height range, and both its vertices get black, the gradient's
            // end colour.
            Assert.Equal(new[] { Color.black, Color.black }, flat.mesh.colors);
            // Reading .mesh gives the filter its own mesh instance, so the shared mesh keeps its
            // red colours.
            Assert.Equal(new[] { Color.red, Color.red, Color.red }, shared.colors);
        }
    }
}
