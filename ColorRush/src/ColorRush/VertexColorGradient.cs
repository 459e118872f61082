/*
 * Gives each target mesh vertex colors from a gradient based on the vertex's height. Awake
 * collects each filter's mesh into a list and colors those meshes once; OnDestroy destroys the
 * same list. Vertex colors are only visible if the mesh's material reads them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ColorRush
{
	public class VertexColorGradient : MonoBehaviour
	{
		public Gradient Gradient;
		public List< MeshFilter > TargetMeshes;

		private List< Mesh > _instancedMeshes;

		private void Awake()
		{
			if( TargetMeshes.IsNullOrEmpty() ) return;

			_instancedMeshes = new List<Mesh>();

			foreach( MeshFilter meshFilter in TargetMeshes )
			{
				// Reading mesh (not sharedMesh) gives this filter its own mesh instance, so the
				// colors do not change other objects that share the asset; it is kept so OnDestroy
				// can free it.
				Mesh mesh = meshFilter.mesh;
				_instancedMeshes.Add( mesh );
			}

			ApplyColorGradient( _instancedMeshes, Gradient );
		}

		private void OnDestroy()
		{
			if( _instancedMeshes.IsNullOrEmpty() ) return;

			foreach( Mesh mesh in _instancedMeshes )
			{
				Destroy( mesh );
			}
		}

		private static void ApplyColorGradient( List< Mesh > targetMeshes, Gradient sourceGradient )
		{
			if( targetMeshes.IsNullOrEmpty() ) return;

			foreach( Mesh targetMesh in targetMeshes )
			{
				ApplyColorGradient( targetMesh, sourceGradient );
			}
		}

		private static void ApplyColorGradient( Mesh targetMesh, Gradient sourceGradient )
		{
			if( targetMesh == null ) return;

			// The first loop finds the height range; the second loop needs that range to normalize
			// each vertex.
			float maxY = float.MinValue;   // find the highest Y point
			float minY = float.MaxValue;   // find the lowest Y point

			Vector3[] vertices = targetMesh.vertices;
			Color[] colors = new Color[vertices.Length];
		
			for( int i = 0; i < vertices.Length; i++ ) 
			{
				Vector3 vertex = vertices[i];

				if( vertex.y > maxY )
				{
					maxY = vertex.y;
				}

				if( vertex.y < minY )
				{
					minY = vertex.y;
				}
			}

			float y_distance = maxY - minY;

			for( int i = 0; i < vertices.Length; i++ ) 
			{
				// For example, with minY -1 and maxY 3, a vertex at y 0 gets t 0.25. A flat mesh
				// gets t 0 everywhere.
				float t = y_distance > 0f ? ( (vertices[i].y - minY) / y_distance ) : 0f;
				// Inverting t sends the highest vertex to the gradient's start and the lowest to
				// its end, so a flat mesh takes the end color.
				colors[i] = sourceGradient.Evaluate( 1.0f - t );
			}

			targetMesh.colors = colors;
		}
	}
}
