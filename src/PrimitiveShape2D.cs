/*
 * Builds a textured one-unit square mesh in the XY plane on a new named GameObject exposed through
 * shape. Unlike PrimitiveShape it applies no aspect-ratio scaling, so the quad stays square for
 * any texture.
 */
using UnityEngine;

public class PrimitiveShape2D
{
	private GameObject _container;
	private Mesh _square;
	private Vector3 [] _vertices;
	private int[] _triangles;

	public PrimitiveShape2D(Texture2D tex, Shader shader, string _shapeName)
	{
		_container = new GameObject (_shapeName);
		_square = new Mesh ();
		_vertices = new Vector3[4];
		_triangles = new int[6];

		_vertices [0].Set (-0.5f, 0.5f, 0);
		_vertices [1].Set (0.5f, 0.5f, 0);
		_vertices [2].Set (0.5f, -0.5f , 0);
		_vertices [3].Set (-0.5f, -0.5f, 0);

		_triangles [0] = 3 ;
		_triangles [1] = 0 ;
		_triangles [2] = 1 ;
		_triangles [3] = 3 ;
		_triangles [4] = 1 ;
		_triangles [5] = 2 ;

		_square.vertices = _vertices;
		_square.triangles = _triangles;

		_square.normals = new Vector3[]{
			new Vector3(0,1,0),new Vector3(0,1,0),
			new Vector3(0,1,0),new Vector3(0,1,0),
		};

		// Vertex 0 at the top-left takes UV (0,1) and vertex 2 at the bottom-right takes (1,0), so
		// the texture maps upright.
		_square.uv = new Vector2[]{
			new Vector2(0,1),new Vector2(1,1),
			new Vector2(1,0),new Vector2(0,0),
		};

		_square.name = "Square Mesh";

		MeshFilter meshFilter = _container.AddComponent<MeshFilter>();
		meshFilter.mesh = _square;

		MeshRenderer meshRenderer = _container.AddComponent<MeshRenderer>();
		meshRenderer.material.mainTexture = tex;
		meshRenderer.material.shader = shader;
	}
	
	public GameObject shape {
		get { return _container; }
		set { _container = value; }
	}
}
