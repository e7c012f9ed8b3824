/*
 * Computes a tangent for each vertex of a mesh from its positions, UVs and normals, and writes the
 * results to mesh.tangents. Both methods follow the same steps. For each triangle they solve for
 * the directions in which u and v increase and add those to each corner vertex. They then make the
 * summed u-direction perpendicular to the normal and store a handedness sign in w. The mesh's uv
 * and normals arrays must be at least as long as its vertex array. TrailTimeBased calls
 * calculateMeshTangents after rebuilding its mesh.
 */
using UnityEngine;

public class TangentSolver : MonoBehaviour {
	
	public static void calculateMeshTangents(Mesh mesh) {
		//speed up math by copying the mesh arrays
        int[] triangles = mesh.triangles;
        Vector3[] vertices = mesh.vertices;
        Vector2[] uv = mesh.uv;
        Vector3[] normals = mesh.normals;
		
		//variable definitions
        int triangleCount = triangles.Length;
        int vertexCount = vertices.Length;
 
        Vector3[] tan1 = new Vector3[vertexCount];
        Vector3[] tan2 = new Vector3[vertexCount];
 
        Vector4[] tangents = new Vector4[vertexCount];
 
        // Steps three indices, one triangle, at a time; triangleCount here holds the index count,
        // not the number of triangles.
        for (long a = 0; a < triangleCount; a += 3) {
            long i1 = triangles[a + 0];
            long i2 = triangles[a + 1];
            long i3 = triangles[a + 2];
 
            Vector3 v1 = vertices[i1];
            Vector3 v2 = vertices[i2];
            Vector3 v3 = vertices[i3];
 
            Vector2 w1 = uv[i1];
            Vector2 w2 = uv[i2];
            Vector2 w3 = uv[i3];
 
            float x1 = v2.x - v1.x;
            float x2 = v3.x - v1.x;
            float y1 = v2.y - v1.y;
            float y2 = v3.y - v1.y;
            float z1 = v2.z - v1.z;
            float z2 = v3.z - v1.z;
 
            float s1 = w2.x - w1.x;
            float s2 = w3.x - w1.x;
            float t1 = w2.y - w1.y;
            float t2 = w3.y - w1.y;
 
            // Inverse of the determinant of the 2x2 matrix of UV edge deltas. Inverting that
            // matrix maps the two position edges onto the u and v directions.
            float r = 1.0f / (s1 * t2 - s2 * t1);
 
            // sdir is the direction of increasing u and tdir the direction of increasing v. A
            // vertex shared by several triangles adds up the contribution of each one.
            Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
            Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);
 
            tan1[i1] += sdir;
            tan1[i2] += sdir;
            tan1[i3] += sdir;
 
            tan2[i1] += tdir;
            tan2[i2] += tdir;
            tan2[i3] += tdir;
        }
 
 
        for (long a = 0; a < vertexCount; a++) {
            Vector3 n = normals[a];
            Vector3 t = tan1[a];
 
            // Normalizes n, then removes the part of t along n and normalizes t, so the stored xyz
            // is a unit vector perpendicular to the normal.
            Vector3.OrthoNormalize(ref n, ref t);
            tangents[a].x = t.x;
            tangents[a].y = t.y;
            tangents[a].z = t.z;
 
            // w is -1 when n × t points against the summed v-direction, which happens where the UV
            // layout is mirrored, and +1 otherwise.
            tangents[a].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0.0f) ? -1.0f : 1.0f;
        }
 
        mesh.tangents = tangents;
	}
	
	// Solves the tangent bitangent for the given mesh.
	public static void Solve (Mesh mesh){
		// Holds the actual number of triangles; the loop bound below multiplies it back by three
		// to get the index count.
		var triangleCount      = mesh.triangles.Length / 3;
		var vertexCount        = mesh.vertices.Length; 
		var tangentSums        = new Vector3[vertexCount];
		var bitangentSums      = new Vector3[vertexCount];
		var resultTangents     = new Vector4[vertexCount];
		
		for(long i = 0; i < triangleCount * 3; i+= 3) {
			var index0    = mesh.triangles[i];
			var index1    = mesh.triangles[i + 1];
			var index2    = mesh.triangles[i + 2];
				
			var position0 = mesh.vertices[index0];
			var position1 = mesh.vertices[index1];
			var position2 = mesh.vertices[index2];
				
			Vector2	uv0 = mesh.uv[index0];
			Vector2 uv1 = mesh.uv[index1];
			Vector2 uv2 = mesh.uv[index2];
				
			float dX_p        = position1.x - position0.x;
			float dX_q        = position2.x - position0.x;
			float dY_p        = position1.y - position0.y;
			float dY_q        = position2.y - position0.y;
			float dZ_p        = position1.z - position0.z;
			float dZ_q        = position2.z - position0.z;
				
			float deltaU0     = uv1.x - uv0.x;
			float deltaU1     = uv2.x - uv0.x;
			float deltaV0     = uv1.y - uv0.y;
			float deltaV1     = uv2.y - uv0.y;
				
			float recip       = 1.0f / (deltaU0 * deltaV1 - deltaU1 * deltaV0);
				
			Vector3 vectorP   = new Vector3((deltaV1 * dX_p - deltaV0 * dX_q) * recip, (deltaV1 * dY_p - deltaV0 * dY_q) * recip, (deltaV1 * dZ_p - deltaV0 * dZ_q) * recip);
			Vector3 vectorQ   = new Vector3((deltaU0 * dX_q - deltaU1 * dX_p) * recip, (deltaU0 * dY_q - deltaU1 * dY_p) * recip, (deltaU0 * dZ_q - deltaU1 * dZ_p) * recip);
				
			// tangentSums holds the u-direction sums and bitangentSums the v-direction sums, the
			// same as tan1 and tan2 above.
			tangentSums[index0] += vectorP;
			tangentSums[index1] += vectorP;
			tangentSums[index2] += vectorP;
				
			bitangentSums[index0] += vectorQ;
			bitangentSums[index1] += vectorQ;
			bitangentSums[index2] += vectorQ;
		}
			
		for(long i=0; i < vertexCount; ++i){
			var normal        = mesh.normals[i];
			var currTangent   = tangentSums[i];
				
			// Does the same projection as OrthoNormalize above, by hand: subtract the part along
			// the normal, then normalize.
			var tangentResult = (currTangent - normal * Vector3.Dot(normal, currTangent)).normalized;
			// The three-argument constructor leaves w at zero; the next line sets it.
			resultTangents[i] = new Vector4(tangentResult.x, tangentResult.y, tangentResult.z);
			
			resultTangents[i].w = Vector3.Dot(Vector3.Cross(normal, currTangent), bitangentSums[i]) < 0.0f ? -1.0f : 1.0f;
		}
		
		mesh.tangents = resultTangents;
	}
}
