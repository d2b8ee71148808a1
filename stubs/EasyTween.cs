// Stand-in for EasyTween on a panel: no tween is played; the panel's gameObject is shown or hidden
// at once.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    private bool open;

    // Whether the next animation opens the panel
    public void ChangeSetState(bool opened)
    {
        open = opened;
    }

    public void OpenCloseObjectAnimation()
    {
        gameObject.SetActive(open);
    }
}
