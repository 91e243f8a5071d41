/*
 * Gives each role its own copy of the renderer's material, then sets the shader and its inputs
 * from the public flags and textures. myAwake runs at the start of the main methods, so the copy
 * exists before any of them writes to it. resetShader chooses the shader, resetEffect writes the
 * function vector and textures, and Update advances the time while a dissolve plays. The copy is
 * destroyed with the component.
 */
using UnityEngine;

/// <summary>
/// Picks the role shader by DortaviaCore.renderLevel and feeds it the effect id, edge flag,
/// textures and dissolve time.
/// </summary>
public class DortaviaRoleMaterial : MonoBehaviour
{
	public int _effectID;
	public bool _isAlphaBlend = false;
	public bool _bEdge=false;
	public bool _bOutLine=false;
	public bool _inBattle = false;
	public bool isCreateRoleAlphaBlend;
	/// <summary>
	/// Its setter reapplies the shader and effect, so toggling it can swap to or from the
	/// create-role alpha blend shader at once.
	/// </summary>
	private bool _isCreateRoleState = false;
	
	public Texture2D mainTex;
	public Texture2D specTex;
	public Texture2D dissTex;
	public Texture2D reflTex;

	public Texture2D[] diffuseTexs;
	private int useDiffuseTexIndex = 0;
	private Renderer _renderer;
	private Material _material;
	/// <summary>
	/// Dissolve time sent to the shader: -1 when idle, counting up from 0 during a dissolve.
	/// </summary>
	private float _DissolvedTime = -1f;
	private bool _bPlayingDissolved;
	private bool _bPlayingBright;
	private float _brightFilter;
	// 功能标记shader变量常量
	private string _FunctionVectorName = "_FunctionVector";
	// 溶解时间shader变量常量
	private string _DissolvedTimeName = "_DissolvedTime";
	// 亮度过滤器shader变量常量
	private string _BrightFilterName = "_BrightFilter";
	// 主纹理shader变量常量
	private string _MainTexName = "_MainTex";
	// 功能纹理shader变量常量
	private string _FuncTexName = "_FuncTex";
	// 反射纹理shader变量常量
	private string _ReflTexName = "_ReflTex";
	
	public int effectID {
		set {
			_effectID = value;
		}
		
		get {
			return _effectID;
		}
	}
	
	public bool isAlphaBlend {
		set {			
			_isAlphaBlend = value;
		}
		get {
			return _isAlphaBlend;
		}
	}
	public bool bEdge {
		set {			
			_bEdge = value;
		}
		get {
			return _bEdge;
		}	
	}	
	public bool bOutLine {
		set {			
			_bOutLine = value;
		}
		get {
			return _bOutLine;
		}	
	}
	public bool inBattle {
		set {			
			_inBattle = value;			
		}
		get {
			return _inBattle;
		}	
	}	
	public bool isCreateRoleState {
		set {			
			_isCreateRoleState = value;
			resetEffect ();
		}
		get {
			return _isCreateRoleState;
		}
	}
	
	void Start ()
	{		
		myAwake ();
		resetShader ();
		if (effectID == DortaviaRoleEffectEnum.Effect_Dissolved) {
			playDissolved ();
		} else {
			resetEffect (false);
		}		
	}
	void myAwake ()
	{
		_renderer = GetComponent<SkinnedMeshRenderer> ();
		if (_renderer == null) {
			_renderer = GetComponent<MeshRenderer> ();
		}	
		// A new copy is made only when the renderer's material differs from the one made here, so
		// repeated calls reuse it. If something else replaced the renderer's material, the old
		// copy is destroyed and that new material is copied.
		if (_renderer != null && _renderer.sharedMaterial != null && _material != _renderer.sharedMaterial) {
			if (_material != null) {
				GameObject.Destroy (_material);
			}
			_material = new Material (_renderer.sharedMaterial);
			_renderer.sharedMaterial = _material;
		}	
	}
	public int getDiffuseTexNum ()
	{		
		if (diffuseTexs == null) {
			return 1;
		}
		// Counts mainTex as one slot, so two diffuse textures give 3.
		return diffuseTexs.Length + 1;
	}
	public void setUseDiffuseIndex (int index)
	{
		if (diffuseTexs == null) {
			useDiffuseTexIndex = 0;
		}
		if (diffuseTexs != null) {
			// Indices 0 to Length are valid because slot 0 is mainTex; an out-of-range value keeps
			// the current index but still reapplies the effect.
			if (index <= diffuseTexs.Length && index >= 0) {
				useDiffuseTexIndex = index;
			}
		}
		resetEffect (false);
	}
	// Update is called once per frame
	void Update ()
	{		
		if (_bPlayingDissolved) {
			if (_material == null) {
				return;
			}
			// A dissolve runs for 1.2 seconds of game time, which is about 72 frames at 60 frames
			// per second. At the end the time returns to -1 without being written, so the material
			// keeps its last value.
			float dissolveDuration = 1.2f;
			float dt = Time.deltaTime;
			_DissolvedTime = _DissolvedTime + dt;
			_material.SetFloat (_DissolvedTimeName, _DissolvedTime);
			if (_DissolvedTime >= dissolveDuration) {
				_bPlayingDissolved = false;
				_DissolvedTime = -1;
			}
		}
	}	
	public void resetEffect (bool bResetShader = true)
	{
		myAwake ();
		if (bResetShader) {
			resetShader ();
		}
		
		Vector4 _FunctionVector;
		_FunctionVector = new Vector4 (0, 0, 0, 0);
		_FunctionVector.x = effectID;
		if (bEdge) {
			_FunctionVector.y = 1;
		} else {
			_FunctionVector.y = 0;
		}
		
		if (_material == null){
			return;
		}
		
		_material.SetVector (_FunctionVectorName, _FunctionVector);
		
		// The chosen slot's texture is used: mainTex for 0, a diffuse texture above. The _MainTex
		// already on the material stays only when that slot has none.
		Texture _MainTex = mainTex;
		if (useDiffuseTexIndex > 0 && useDiffuseTexIndex <= diffuseTexs.Length) {
			_MainTex = diffuseTexs [useDiffuseTexIndex - 1];
		}			
		if (_MainTex == null) {
			_MainTex = _material.GetTexture (_MainTexName);
		}
		
		// Other effect ids write only the function vector and leave the material's textures as
		// they are.
		if (effectID == DortaviaRoleEffectEnum.Effect_Default) {
			_material.SetTexture (_MainTexName, _MainTex);
		} else if (effectID == DortaviaRoleEffectEnum.Effect_BlinnPhong) {
			_material.SetTexture (_MainTexName, _MainTex);
			_material.SetTexture (_FuncTexName, specTex);
			_material.SetTexture (_ReflTexName, reflTex);
		} else if (effectID == DortaviaRoleEffectEnum.Effect_Dissolved) {
			_material.SetTexture (_MainTexName, _MainTex);
			_material.SetTexture (_FuncTexName, dissTex);
			_material.SetFloat (_DissolvedTimeName, _DissolvedTime);
		}
	}	

	void OnDestroy ()
	{
		if (_material != null) {
			GameObject.Destroy (_material);
		}
	}

	public void playDissolved ()
	{
		effectID = DortaviaRoleEffectEnum.Effect_Dissolved;
		_DissolvedTime = 0;
		_bPlayingDissolved = true;
		resetEffect (false);
	}

	public void playBright ()
	{
		myAwake ();
		_bPlayingBright = true;
		_brightFilter = 0;
	}
	public void resetShader ()
	{
		myAwake ();
		if (_material == null) {
			return;
		}
		// A render level that matches none of the three branches leaves the current shader in
		// place.
		if (DortaviaCore.renderLevel == DortaviaRoleEffectEnum.RenderLevel_H) { // 高
			// At high level the create-role alpha blend shader needs both isCreateRoleAlphaBlend
			// and isCreateRoleState. Otherwise isAlphaBlend picks between the alpha blend and
			// opaque role shaders, and bOutLine leads to the same shader either way.
			if (isCreateRoleAlphaBlend && isCreateRoleState) {
				_material.shader = ShaderManager.Find ("dortavia/DortaviaRoleShaderAlphaBlend");
			} else if (isAlphaBlend) {
				if (bOutLine) {
					_material.shader = ShaderManager.Find ("dortavia/DortaviaRoleShaderAlphaBlend");
				} else {
					_material.shader = ShaderManager.Find ("dortavia/DortaviaRoleShaderAlphaBlend");
				}				
			} else {
				if (bOutLine) {
					_material.shader = ShaderManager.Find ("dortavia/DortaviaRoleShader");
				} else {
					_material.shader = ShaderManager.Find ("dortavia/DortaviaRoleShader");
				}
			}
		} else if (DortaviaCore.renderLevel == DortaviaRoleEffectEnum.RenderLevel_M) { // 中
			if (isAlphaBlend) {
				_material.shader = ShaderManager.Find ("dortavia/DortaviaRoleShaderAlphaBlend_m");
			} else {
				_material.shader = ShaderManager.Find ("dortavia/DortaviaRoleShader_m");
			}
		} else if (DortaviaCore.renderLevel == DortaviaRoleEffectEnum.RenderLevel_L) { // 低	
			if (isAlphaBlend) {
				_material.shader = ShaderManager.Find ("dortavia/DortaviaRoleShaderAlphaBlend_l");
			} else {
				_material.shader = ShaderManager.Find ("dortavia/DortaviaRoleShader_l");
			}
		}
		
		// This is the same function vector that resetEffect writes, so calling resetShader alone
		// still leaves the effect id and edge flag on the material.
		Vector4 _FunctionVector;
		_FunctionVector = new Vector4 (0, 0, 0, 0);
		_FunctionVector.x = effectID;
		if (bEdge) {
			_FunctionVector.y = 1;
		} else {
			_FunctionVector.y = 0;
		}
		_material.SetVector (_FunctionVectorName, _FunctionVector);
	}	

}
