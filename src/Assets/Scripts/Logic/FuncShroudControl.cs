/*
 * Drives the _Intensity float of a material from string inputs. ChangeIntensity sets it at once,
 * while ChangeIntensityOverTime eases it toward the target over several frames. Text that does not
 * parse as a float changes nothing.
 */
using System.Collections;
using Playblack;
using Playblack.Csp;
using Playblack.Extensions;
using UnityEngine;

namespace Assets.Scripts.Logic
{
  public class FuncShroudControl : MonoBehaviour
  {
    [SerializeField]
    private Material sceneBufferMaterial;

    [SerializeField]
    private float fadeDuration;

    [InputFunc("ChangeIntensity", WithParameter = true)]
    public void ChangeIntensity(string floatVal)
    {
      var intensity = -1.0f;
      if (float.TryParse(floatVal, out intensity))
      {
        this.sceneBufferMaterial.SetFloat("_Intensity", intensity);
      }
    }

    [InputFunc("ChangeIntensityOverTime", WithParameter = true)]
    public void ChangeIntensityOverTime(string floatVal)
    {
      var intensity = -1.0f;
      if (float.TryParse(floatVal, out intensity))
      {
        // Stopping the running fade first keeps two coroutines from fighting over the value.
        // StopCoroutine by name only affects coroutines started by name, so the start must also
        // use the string form.
        this.StopCoroutine("FadeOverTime");
        this.StartCoroutine("FadeOverTime", intensity);
      }
    }

    private IEnumerator FadeOverTime(float targetValue)
    {
      var currentLerp = this.sceneBufferMaterial.GetFloat("_Intensity");

      while (Mathf.Abs(currentLerp - targetValue) > 0.15f)
      {
        // Each frame covers a fraction fadeDuration*deltaTime of the remaining gap, so a larger
        // fadeDuration fades faster. For example, with fadeDuration 2 and deltaTime 0.016, going
        // from 1.0 toward 0 gives 0.968 after one frame.
        currentLerp = Mathf.Lerp(currentLerp, targetValue, this.fadeDuration * Time.deltaTime);
        this.sceneBufferMaterial.SetFloat("_Intensity", currentLerp);
        yield return null;
      }

      // The loop stops within 0.15 of the target, so this snaps the value to the exact target.
      this.sceneBufferMaterial.SetFloat("_Intensity", targetValue);
    }
  }
}
