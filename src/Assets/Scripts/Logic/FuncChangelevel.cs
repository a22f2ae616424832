/*
 * Exposes a "ChangeLevel" input that loads the scene whose name is held in levelNameToSwitch.
 */
using Playblack.Csp;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Logic
{
    [OutputAware("Whut")]
    public class FuncChangelevel : MonoBehaviour
    {
        [SerializeField]
        protected string levelNameToSwitch;

        [InputFunc("ChangeLevel")]
        public void ChangeLevel()
        {
            SceneManager.LoadScene(levelNameToSwitch);
        }
    }
}
