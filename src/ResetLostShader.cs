/*
 * On Start, each renderer below this object whose shader name is listed in prefabShader gets the
 * shader that Shader.Find returns for that same name, unless that lookup returns null.
 */
using UnityEngine;

public class ResetLostShader : MonoBehaviour {
  public string[] prefabShader;

  private void Start() {
    SetShader(transform);
  }

  private void SetShader(Transform mTran) {
    for (int child_index = 0; child_index < mTran.childCount; child_index++) {
      Renderer child_renderer = mTran.GetChild(child_index).renderer;
      if (child_renderer != null) {
        int shader_index = GetShader(child_renderer.material.shader.name);
        if (shader_index >= 0) {
          Shader shader = Shader.Find(prefabShader[shader_index]);
          if (shader != null) {
            child_renderer.material.shader = shader;
          }
        }
      }
      // The recursion reaches grandchildren and deeper; because the loop starts at the children,
      // this object's own renderer is never touched.
      SetShader(mTran.GetChild(child_index));
    }
  }

  public int GetShader(string shaderName) {
    for (int index = 0; index < prefabShader.Length; index++) {
      if (shaderName == prefabShader[index]) {
        return index;
      }
    }
    return -1;
  }
}
