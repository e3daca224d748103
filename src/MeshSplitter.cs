/*
 * Cuts a mesh in two along a world-space plane and writes each half into a MeshFilter. Triangles
 * that lie wholly on one side are copied. Triangles that cross the plane are split into one piece
 * for the lone vertex's side and two pieces for the other side; a cut point takes the uv that
 * lies as far along its edge. Each cut edge is fanned to one shared point, with uv zero, to cap
 * both halves. AddToVertexList maps points back to the source's local space.
 * AssignNewMesh then moves each filter's pivot to its mesh's centre.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MeshSplitter
{
		/// <summary>
		/// SplitByPlane sets this before any AddToVertexList call. AddToVertexList uses it to
		/// convert world points back into the source's local space.
		/// </summary>
		private Transform transform;
	
		public void SplitByPlane (MeshFilter meshFilter, Vector3 pointOnPlane, Vector3 normal, ref MeshFilter posFilter, ref MeshFilter negFilter)
		{
				transform = meshFilter.transform;
				normal.Normalize ();
				Mesh originalMesh = meshFilter.mesh;
				Vector3[] vertices = originalMesh.vertices;
				Vector2[] uvs = originalMesh.uv;
				// A mesh without uvs is cut as if all its uvs were zero.
				if (uvs.Length == 0)
						uvs = new Vector2[vertices.Length];
				int[] triangles = originalMesh.triangles;
		
				// One flag per vertex. It is true when Plane.GetSide puts the vertex on the side
				// the normal points to.
				bool[] belongsToPositiveVertexList = new bool[vertices.Length];
		
				Plane plane = new Plane (normal, pointOnPlane);
				DebugUtils.DrawPlane (pointOnPlane, normal);
		
				float dist;
				// This is the point where the mesh's up axis, taken through its origin, meets the
				// plane. Every cut segment is fanned to it.
				plane.Raycast (new Ray (transform.position, transform.up), out dist);
				Vector3 intersectionPoint = transform.position + transform.up * dist;
		
				List<Vector3> negVertexList = new List<Vector3> ();
				List<int> negTriangleList = new List<int> ();
				List<Vector2> negUVList = new List<Vector2> ();
		
				List<Vector3> posVertexList = new List<Vector3> ();
				List<int> posTriangleList = new List<int> ();
				List<Vector2> posUVList = new List<Vector2> ();
		
				// Vertices are overwritten with world positions, so the side tests and cut points
				// use the plane's space.
				for (int i = 0; i < vertices.Length; i++) {
						// transform vertices to world space
						vertices [i] = transform.TransformPoint (vertices [i]);
				
						// put each vertex to a vertex list depending on the plane
						belongsToPositiveVertexList [i] = plane.GetSide (vertices [i]);
				}
		
				for (int i = 0; i < triangles.Length; i += 3) {
						// loneVertex is the index of the vertex alone on its side of the plane, or -1 if the
						// triangle lies wholly on one side
						int loneVertex = -1;
						// The three tests together are true exactly when the triangle has vertices
						// on both sides of the plane.
						if (belongsToPositiveVertexList [triangles [i]] != belongsToPositiveVertexList [triangles [i + 1]]
								|| belongsToPositiveVertexList [triangles [i]] != belongsToPositiveVertexList [triangles [i + 2]]
								|| belongsToPositiveVertexList [triangles [i + 1]] != belongsToPositiveVertexList [triangles [i + 2]]) {
								// Two flags match, and the third vertex is the lone one. If 0 and
								// 1 match, the lone vertex is 2. If 0 and 2 match, it is 1.
								// Otherwise it is 0.
								if (belongsToPositiveVertexList [triangles [i]] == belongsToPositiveVertexList [triangles [i + 1]]) {
										loneVertex = 2;
								} else if (belongsToPositiveVertexList [triangles [i]] == belongsToPositiveVertexList [triangles [i + 2]]) {
										loneVertex = 1;
								} else {
										loneVertex = 0;
								}
						} else {
								if (belongsToPositiveVertexList [triangles [i]]) {
										AddToVertexList (posVertexList, posTriangleList, vertices [triangles [i]], vertices [triangles [i + 1]], vertices [triangles [i + 2]], posUVList, uvs [triangles [i]], uvs [triangles [i + 1]], uvs [triangles [i + 2]]);
								} else {
										AddToVertexList (negVertexList, negTriangleList, vertices [triangles [i]], vertices [triangles [i + 1]], vertices [triangles [i + 2]], negUVList, uvs [triangles [i]], uvs [triangles [i + 1]], uvs [triangles [i + 2]]);
								}
						}
			
						// if triangle is intersecting plane
						if (loneVertex >= 0) {
								Vector3 newVertex1;
								Vector3 newVertex2;
								float distance1;
								float distance2;
				
								if (loneVertex == 0) {
										// The lone vertex is 0, so the cuts lie on edges 0→1 and
										// 2→0. Raycast measures along the normalized edge, so an
										// edge from (0,0,0) to (2,0,0) crossing x = 0.5 gives
										// distance 0.5 and a new vertex at (0.5,0,0).
										plane.Raycast (new Ray (vertices [triangles [i]], vertices [triangles [i + 1]] - vertices [triangles [i]]), out distance1);
										plane.Raycast (new Ray (vertices [triangles [i + 2]], vertices [triangles [i]] - vertices [triangles [i + 2]]), out distance2);
					
										newVertex1 = vertices [triangles [i]] + (vertices [triangles [i + 1]] - vertices [triangles [i]]).normalized * distance1;
										newVertex2 = vertices [triangles [i + 2]] + (vertices [triangles [i]] - vertices [triangles [i + 2]]).normalized * distance2;
										Vector2 newUV1 = Vector2.Lerp (uvs [triangles [i]], uvs [triangles [i + 1]], distance1 / (vertices [triangles [i + 1]] - vertices [triangles [i]]).magnitude);
										Vector2 newUV2 = Vector2.Lerp (uvs [triangles [i + 2]], uvs [triangles [i]], distance2 / (vertices [triangles [i]] - vertices [triangles [i + 2]]).magnitude);
					
										// The lone vertex keeps one triangle with both cut points.
										// The quad on the other side becomes two triangles.
										if (belongsToPositiveVertexList [triangles [i]]) {
												AddToVertexList (posVertexList, posTriangleList, vertices [triangles [i]], newVertex1, newVertex2, posUVList, uvs [triangles [i]], newUV1, newUV2);
												AddToVertexList (negVertexList, negTriangleList, vertices [triangles [i + 1]], vertices [triangles [i + 2]], newVertex1, negUVList, uvs [triangles [i + 1]], uvs [triangles [i + 2]], newUV1);
												AddToVertexList (negVertexList, negTriangleList, vertices [triangles [i + 2]], newVertex2, newVertex1, negUVList, uvs [triangles [i + 2]], newUV2, newUV1);
							
												// The cut segment is listed in opposite order for
												// each half, so the two cap fans face opposite ways.
												AddToVertexList (posVertexList, posTriangleList, newVertex2, newVertex1, intersectionPoint, posUVList, newUV2, newUV1, Vector2.zero);
												AddToVertexList (negVertexList, negTriangleList, newVertex1, newVertex2, intersectionPoint, negUVList, newUV1, newUV2, Vector2.zero);
										} else {
												AddToVertexList (negVertexList, negTriangleList, vertices [triangles [i]], newVertex1, newVertex2, negUVList, uvs [triangles [i]], newUV1, newUV2);
												AddToVertexList (posVertexList, posTriangleList, vertices [triangles [i + 1]], vertices [triangles [i + 2]], newVertex1, posUVList, uvs [triangles [i + 1]], uvs [triangles [i + 2]], newUV1);
												AddToVertexList (posVertexList, posTriangleList, vertices [triangles [i + 2]], newVertex2, newVertex1, posUVList, uvs [triangles [i + 2]], newUV2, newUV1);
							
												AddToVertexList (posVertexList, posTriangleList, newVertex1, newVertex2, intersectionPoint, posUVList, newUV1, newUV2, Vector2.zero);
												AddToVertexList (negVertexList, negTriangleList, newVertex2, newVertex1, intersectionPoint, negUVList, newUV2, newUV1, Vector2.zero);
										}
					
								} else if (loneVertex == 1) {
										// The lone vertex is 1, so the cuts lie on edges 0→1 and
										// 1→2.
										plane.Raycast (new Ray (vertices [triangles [i]], vertices [triangles [i + 1]] - vertices [triangles [i]]), out distance1);
										plane.Raycast (new Ray (vertices [triangles [i + 1]], vertices [triangles [i + 2]] - vertices [triangles [i + 1]]), out distance2);
					
										newVertex1 = vertices [triangles [i]] + (vertices [triangles [i + 1]] - vertices [triangles [i]]).normalized * distance1;
										newVertex2 = vertices [triangles [i + 1]] + (vertices [triangles [i + 2]] - vertices [triangles [i + 1]]).normalized * distance2;
										Vector2 newUV1 = Vector2.Lerp (uvs [triangles [i]], uvs [triangles [i + 1]], distance1 / (vertices [triangles [i + 1]] - vertices [triangles [i]]).magnitude);
										Vector2 newUV2 = Vector2.Lerp (uvs [triangles [i + 1]], uvs [triangles [i + 2]], distance2 / (vertices [triangles [i + 2]] - vertices [triangles [i + 1]]).magnitude);
					
										if (belongsToPositiveVertexList [triangles [i + 1]]) {
												AddToVertexList (posVertexList, posTriangleList, vertices [triangles [i + 1]], newVertex2, newVertex1, posUVList, uvs [triangles [i + 1]], newUV2, newUV1);
												AddToVertexList (negVertexList, negTriangleList, vertices [triangles [i + 2]], newVertex1, newVertex2, negUVList, uvs [triangles [i + 2]], newUV1, newUV2);
												AddToVertexList (negVertexList, negTriangleList, vertices [triangles [i + 2]], vertices [triangles [i]], newVertex1, negUVList, uvs [triangles [i + 2]], uvs [triangles [i]], newUV1);
							
												AddToVertexList (posVertexList, posTriangleList, newVertex1, newVertex2, intersectionPoint, posUVList, newUV1, newUV2, Vector2.zero);
												AddToVertexList (negVertexList, negTriangleList, newVertex2, newVertex1, intersectionPoint, negUVList, newUV2, newUV1, Vector2.zero);
										} else {
												AddToVertexList (negVertexList, negTriangleList, vertices [triangles [i + 1]], newVertex2, newVertex1, negUVList, uvs [triangles [i + 1]], newUV2, newUV1);
												AddToVertexList (posVertexList, posTriangleList, vertices [triangles [i + 2]], newVertex1, newVertex2, posUVList, uvs [triangles [i + 2]], newUV1, newUV2);
												AddToVertexList (posVertexList, posTriangleList, vertices [triangles [i + 2]], vertices [triangles [i]], newVertex1, posUVList, uvs [triangles [i + 2]], uvs [triangles [i]], newUV1);
							
												AddToVertexList (posVertexList, posTriangleList, newVertex2, newVertex1, intersectionPoint, posUVList, newUV2, newUV1, Vector2.zero);
												AddToVertexList (negVertexList, negTriangleList, newVertex1, newVertex2, intersectionPoint, negUVList, newUV1, newUV2, Vector2.zero);
										}
					
								} else if (loneVertex == 2) {
										// The lone vertex is 2, so the cuts lie on edges 1→2 and
										// 2→0.
										plane.Raycast (new Ray (vertices [triangles [i + 1]], vertices [triangles [i + 2]] - vertices [triangles [i + 1]]), out distance1);
										plane.Raycast (new Ray (vertices [triangles [i + 2]], vertices [triangles [i]] - vertices [triangles [i + 2]]), out distance2);
					
										newVertex1 = vertices [triangles [i + 1]] + (vertices [triangles [i + 2]] - vertices [triangles [i + 1]]).normalized * distance1;
										newVertex2 = vertices [triangles [i + 2]] + (vertices [triangles [i]] - vertices [triangles [i + 2]]).normalized * distance2;
										Vector2 newUV1 = Vector2.Lerp (uvs [triangles [i + 1]], uvs [triangles [i + 2]], distance1 / (vertices [triangles [i + 2]] - vertices [triangles [i + 1]]).magnitude);
										Vector2 newUV2 = Vector2.Lerp (uvs [triangles [i + 2]], uvs [triangles [i]], distance2 / (vertices [triangles [i]] - vertices [triangles [i + 2]]).magnitude);
					
										if (belongsToPositiveVertexList [triangles [i + 2]]) {
												AddToVertexList (posVertexList, posTriangleList, vertices [triangles [i + 2]], newVertex2, newVertex1, posUVList, uvs [triangles [i + 2]], newUV2, newUV1);
												AddToVertexList (negVertexList, negTriangleList, vertices [triangles [i]], vertices [triangles [i + 1]], newVertex1, negUVList, uvs [triangles [i]], uvs [triangles [i + 1]], newUV1);
												AddToVertexList (negVertexList, negTriangleList, vertices [triangles [i]], newVertex1, newVertex2, negUVList, uvs [triangles [i]], newUV1, newUV2);
							
												AddToVertexList (posVertexList, posTriangleList, newVertex1, newVertex2, intersectionPoint, posUVList, newUV1, newUV2, Vector2.zero);
												AddToVertexList (negVertexList, negTriangleList, newVertex2, newVertex1, intersectionPoint, negUVList, newUV2, newUV1, Vector2.zero);
										} else {
												AddToVertexList (negVertexList, negTriangleList, vertices [triangles [i + 2]], newVertex2, newVertex1, negUVList, uvs [triangles [i + 2]], newUV2, newUV1);
												AddToVertexList (posVertexList, posTriangleList, vertices [triangles [i]], vertices [triangles [i + 1]], newVertex1, posUVList, uvs [triangles [i]], uvs [triangles [i + 1]], newUV1);
												AddToVertexList (posVertexList, posTriangleList, vertices [triangles [i]], newVertex1, newVertex2, posUVList, uvs [triangles [i]], newUV1, newUV2);
							
												AddToVertexList (posVertexList, posTriangleList, newVertex2, newVertex1, intersectionPoint, posUVList, newUV2, newUV1, Vector2.zero);
												AddToVertexList (negVertexList, negTriangleList, newVertex1, newVertex2, intersectionPoint, negUVList, newUV1, newUV2, Vector2.zero);
										}
								}
						}
				}
		
				AssignNewMesh (ref posFilter, posVertexList.ToArray (), posTriangleList.ToArray (), posUVList.ToArray ());
				AssignNewMesh (ref negFilter, negVertexList.ToArray (), negTriangleList.ToArray (), negUVList.ToArray ());
		}
	
		/// <summary>
		/// Vertices are never shared between triangles. Each triangle gets three new ones, so
		/// RecalculateNormals produces flat shading.
		/// </summary>
		private void AddToVertexList (List<Vector3> vertices, List<int> tris, Vector3 v1World, Vector3 v2World, Vector3 v3World, List<Vector2> uvList, Vector2 uv1, Vector2 uv2, Vector2 uv3)
		{
				vertices.Add (transform.InverseTransformPoint (v1World));
				vertices.Add (transform.InverseTransformPoint (v2World));
				vertices.Add (transform.InverseTransformPoint (v3World));
				uvList.Add (uv1);
				uvList.Add (uv2);
				uvList.Add (uv3);
				
				// If the list held 6 vertices before the call, Count is now 9 and the triangle
				// uses indices 6, 7 and 8.
				tris.Add (vertices.Count - 3);
				tris.Add (vertices.Count - 2);
				tris.Add (vertices.Count - 1);
		}
	
		/// <summary>
		/// Builds the mesh, then moves its vertices and the filter's transform in opposite
		/// directions. The half stays where it was, but its pivot now sits at its bounds centre.
		/// </summary>
		private void AssignNewMesh (ref MeshFilter meshFilter, Vector3[] vertices, int[] tris, Vector2[] uvs)
		{
				Mesh mesh = new Mesh ();
				mesh.vertices = vertices;
				mesh.triangles = tris;
				mesh.uv = uvs;
			
				mesh.RecalculateNormals ();
				mesh.RecalculateBounds ();
		
				// calculate the difference in position and apply it
				
				Vector3 pivotPoint = meshFilter.transform.TransformPoint (mesh.bounds.center);
				// The difference includes the transform's rotation and scale. For example, a
				// centre of (0,1,0) on an unrotated, unscaled transform at the origin gives
				// (0,1,0).
				Vector3 conversion = pivotPoint - meshFilter.transform.position;
		
				// mesh.vertices returns a copy, so mesh.bounds.center stays fixed during the loop.
				Vector3[] meshVertices = mesh.vertices;
				for (int i = 0; i < meshVertices.Length; i++) {
						meshVertices [i] -= mesh.bounds.center;
				}
		
				// In the example, the vertices drop by 1 locally and the transform rises by 1, so
				// the geometry does not move in world space.
				meshFilter.transform.position += conversion;
		
				// this is just to keep the chippings where they should be.
				foreach (Transform child in meshFilter.transform) {
						// Children move with their parent, so this cancels the shift just applied
						// to them.
						child.position -= conversion;
				}
		
				mesh.vertices = meshVertices;
				mesh.RecalculateBounds ();
		
				CapsuleCollider collider = meshFilter.GetComponent<CapsuleCollider> ();
				if (collider != null) {
						// The height is the local y size minus 0.5, floored at 0. A size of 2
						// gives 1.5, and a size of 0.3 gives 0. AxeChop's mass split reads this
						// height.
						collider.height = mesh.bounds.size.y - 0.5f;
						if (collider.height < 0)
								collider.height = 0;
						collider.center = Vector3.zero;
				}
		
				meshFilter.mesh = mesh;
		}
	
		void Update ()
		{
		}
}
