/*
 * Passes the rectangle of maskTransform, in the UI camera's clip space, to the renderer's material
 * as _ClipRectMask. commitData runs on Start, whenever maskTransform is set, and in Update
 * whenever the mask's transform reports hasChanged. Because the material is a shared or graphic
 * material, other objects that use it see the same vector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using Anima2D;

public class SpriteMeshMask : MonoBehaviour {
	public RectTransform _maskTransform;
	private Material _material;
	public RectTransform maskTransform
	{
		set
		{
			_maskTransform = value;
			commitData();
		}
		get
		{
			return _maskTransform; 
		}
	}

	/// <summary>
	/// Found once from the first present of SpriteMeshInstance, SpriteRenderer, Image or Text; if
	/// none is present it stays null and the lookup runs again on each access.
	/// </summary>
	private Material cacheMaterial
	{
		get
		{
			if (_material == null) 
			{
				var spriteMesh= GetComponent<SpriteMeshInstance>();
				if(spriteMesh!=null)
				{
					_material = spriteMesh.sharedMaterial;
					return _material;
				}
				var spriteRenderer= GetComponent<SpriteRenderer>();
				if(spriteRenderer!=null)
				{
					_material = spriteRenderer.sharedMaterial;
					return _material;
				}
				var image = GetComponent<Image>();
				if(image!=null)
				{
					_material = image.material;
					return _material;
				}
				var text = GetComponent<Text>();
				if(text!=null)
				{
					_material = text.material;
					return _material;
				}
			}
			return _material;
		}
	}
	
	void Start () 
	{
		commitData();
	}
	
	void Update()
	{
		if (maskTransform == null) 
		{
			return;
		}
		if (maskTransform.hasChanged) 
		{ 
			commitData();
		}
	}
	
	public void commitData()
	{
		if (maskTransform == null || cacheMaterial == null) { 
			return;
		}
		// On first use, the camera comes from the Canvas on the object named "UI Root".
		if (uiCamera == null) {
			GameObject go = GameObject.Find ("UI Root");
			Canvas canvas = go.GetComponent<Canvas> ();
			this.uiCamera = canvas.worldCamera;
		}
		Vector3[] pos = new Vector3[4];
		// The corners come back as bottom-left, top-left, top-right, bottom-right, so a gives the
		// minimum and c the maximum.
		maskTransform.GetWorldCorners(pos);
		Matrix4x4 matrix = uiCamera.projectionMatrix * uiCamera.worldToCameraMatrix;
		
		Vector4 a = new Vector4(pos[0].x, pos[0].y, pos[0].z, 1f);
		Vector4 b = new Vector4(pos[1].x, pos[1].y, pos[1].z, 1f);
		Vector4 c = new Vector4(pos[2].x, pos[2].y, pos[2].z, 1f);
		Vector4 d = new Vector4(pos[3].x, pos[3].y, pos[3].z, 1f);
		
		// There is no divide by w; with an orthographic camera w is 1, so these values are
		// normalized device coordinates from -1 to 1.
		a = matrix * a;
		b = matrix * b;
		c = matrix * c;
		d = matrix * d;
		
		float minX = a.x;
		float minY = a.y;
		
		float maxX = c.x;
		float maxY = c.y;
		
		Vector4 clipRect = new Vector4(minX, minY, maxX, maxY);
		cacheMaterial.SetVector("_ClipRectMask", clipRect);
	}

	private Camera uiCamera;
}
