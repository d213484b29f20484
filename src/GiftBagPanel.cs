using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the cash a red packet just gave; closing it ends a put-off win animation, as the gift packet's panel does.
/// </summary>
public class GiftBagPanel : MonoBehaviour
{
    [SerializeField] private Text mCashText;

    public void Show(float cashNum)
    {
        mCashText.text = cashNum.ToString("#0.00");
        gameObject.SetActive(true);
    }

    public void OnClickCloseButton()
    {
        gameObject.SetActive(false);
        TXController.WinAnimationDone?.Invoke();
        TXController.WinAnimationDone = null;
    }
}
