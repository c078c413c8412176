/*
 * Builds a textured one-unit square mesh lying flat in the XZ plane with +Y normals. The mesh sits
 * on a new named GameObject exposed through shape and is stretched to the texture's aspect ratio.
 */
using UnityEngine;

public class PrimitiveShape
{
	private GameObject _container;
	private Mesh _square;
	private Vector3 [] _vertices;
	private int[] _triangles;

	public PrimitiveShape(Texture2D tex, Shader shader, string _shapeName)
	{
		_container = new GameObject (_shapeName);
		_square = new Mesh ();
		_vertices = new Vector3[4];
		_triangles = new int[6];
		
		_vertices [0].Set (-0.5f, 0, 0.5f);
		_vertices [1].Set (0.5f, 0, 0.5f);
		_vertices [2].Set (0.5f, 0 , -0.5f);
		_vertices [3].Set (-0.5f, 0, -0.5f);

		// Two triangles, 3-0-1 and 3-1-2, split the square along its diagonal from vertex 3 to
		// vertex 1.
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

		var imageRatio = ((float)tex.width / tex.height);

		// scale resize
		_container.transform.localScale = new Vector3(1, 1, 1 / imageRatio);
	}

	public GameObject shape {
		get { return _container; }
		set { _container = value; }
	}
}
