/*
 * Shows one sprite from availableSprites by index, given as text through the input or as an int
 * directly. Non-numeric or out-of-range indexes leave the sprite unchanged.
 */
using Playblack;
using Playblack.Csp;
using Playblack.Extensions;
using UnityEngine;

namespace Assets.Scripts.Logic
{
  public class LogicSpriteSwitcher : MonoBehaviour
  {
    [SerializeField]
    private Sprite[] availableSprites;

    [SerializeField]
    private SpriteRenderer managedSpriteRenderer;

    [InputFunc("SwitchSprite", WithParameter = true)]
    public void SwitchSprite(string intval)
    {
      var intResult = -1;
      // Parsing happens before the range check. For example, "2" with two sprites is rejected
      // because Length 2 is not greater than 2.
      if (int.TryParse(intval, out intResult) && this.availableSprites.Length > intResult && intResult >= 0)
      {
        this.managedSpriteRenderer.sprite = this.availableSprites[intResult];
      }
    }

    public void SwitchSprite(int val)
    {
      if (this.availableSprites.Length > val && val >= 0)
      {
        this.managedSpriteRenderer.sprite = this.availableSprites[val];
      }
    }
  }
}
