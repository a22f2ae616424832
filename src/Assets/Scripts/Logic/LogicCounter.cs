/*
 * Keeps an integer counter that the PlusOne and MinusOne inputs step up and down. The value is
 * clamped to the range minNum to maxNum. OnMaxReached or OnMinReached fires whenever a step lands
 * on or past a bound.
 */
using Playblack;
using Playblack.Csp;
using Playblack.Extensions;
using UnityEngine;

namespace Assets.Scripts.Logic
{
  [OutputAware("OnMaxReached", "OnMinReached")]
  public class LogicCounter : MonoBehaviour
  {
    [SerializeField]
    protected int maxNum;

    [SerializeField]
    protected int minNum;

    [SerializeField]
    protected int initNum;

    [SerializeField]
    int currentNum;

    private void Start()
    {
      // Start overwrites any currentNum set in the inspector, so initNum is the real starting
      // value.
      this.currentNum = this.initNum;
    }

    [InputFunc("PlusOne", DisplayName = "Add One")]
    public void PlusOne()
    {
      ++this.currentNum;
      // Because the test uses >=, each PlusOne made at the maximum fires again. For example, with
      // maxNum 3 and current 3, the value goes to 4, is clamped back to 3, and OnMaxReached fires.
      if (this.currentNum >= this.maxNum)
      {
        this.currentNum = this.maxNum;
        this.FireOutput("OnMaxReached");
      }
    }

    [InputFunc("MinusOne", DisplayName = "Remove One")]
    public void MinusOne()
    {
      --this.currentNum;
      if (this.currentNum <= this.minNum)
      {
        this.currentNum = this.minNum;
        this.FireOutput("OnMinReached");
      }
    }
  }
}
