using UnityEngine;

public class ScreenBufferRenderer : MonoBehaviour
{
    public RenderTexture sceneBuffer;
    public RenderTexture fogBuffer;
	public Shader overlayShader;
  public float density = 1.0f;

	private Material copyMaterial;

	private void Start()
	{
		this.copyMaterial = this.CheckShaderAndCreateMaterial(this.overlayShader);
	}

  /// <summary>
  /// Returns null for a missing or unsupported shader, and either disables the component.
  /// DontSave keeps the material out of the saved scene, so OnDestroy destroys it.
  /// </summary>
  protected Material CheckShaderAndCreateMaterial(Shader s)
  {
		if (!(s))
		{
			Debug.Log("Missing shader in " + this.ToString());
			this.enabled = false;
			return null;
		}

		if (s.isSupported == false)
		{
			this.enabled = false;
			return null;
		}

		Material m = new Material(s);
		m.hideFlags = HideFlags.DontSave;
    if (m)
    {
      return m;
    }
    return null;
  }

  void OnRenderObject()
  {
    if (this.copyMaterial == null)
    {
      this.copyMaterial = this.CheckShaderAndCreateMaterial(this.overlayShader);
    }
    this.copyMaterial.SetVector("_UV_Transform", new Vector4(1.0f, 0.0f, 0.0f, 1.0f));
    this.copyMaterial.SetFloat("_Intensity", this.density);
    this.copyMaterial.SetTexture("_Shroud", this.fogBuffer);
    this.copyMaterial.SetTexture("_MainTex", this.sceneBuffer);
    // The fog composite of sceneBuffer is written into a temporary buffer, which is then drawn to
    // screen.
    var compositeBuffer = RenderTexture.GetTemporary(this.sceneBuffer.width, this.sceneBuffer.height);
    Graphics.Blit(this.sceneBuffer, compositeBuffer, this.copyMaterial);
    // A negative height flips the image vertically, and the origin at (-w/2, h/2) centres it. For
    // example, 1024x768 spans x -512..512 and y 384..-384.
    var targetRect = new Rect(-(this.sceneBuffer.width / 2.0f), this.sceneBuffer.height / 2.0f, this.sceneBuffer.width, -(this.sceneBuffer.height));
    Graphics.DrawTexture(targetRect, compositeBuffer);
    RenderTexture.ReleaseTemporary(compositeBuffer);
  }

  void OnDestroy()
  {
    if (this.copyMaterial)
    {
      Destroy(this.copyMaterial);
    }
  }
}
