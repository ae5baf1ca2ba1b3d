/*
 * Tutorial step with no behaviour beyond BaseTutorial's top-bar check, which its Update calls.
 */
using UnityEngine;

public class Tutorial : BaseTutorial
{
    private void Update()
    {
        base.Update();
    }
}
