/*
 * Shows one faction's portrait and a number, both set through Init. SetComponents fills the two
 * references from the first Image and first Text found on this object or its children.
 */
using garvoVo.Logic.RENRATRO.Model;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class CultScoreData : MonoBehaviour
{
    [SerializeField] Image FactionImage;
    [SerializeField] Text AmountText;

    [ContextMenu("Set Components")]
    public void SetComponents()
    {
        FactionImage = GetComponentInChildren<Image>();
        AmountText = GetComponentInChildren<Text>();
    }

    public void Init(FactionType faction, int amount)
    {
        FactionImage.sprite = zfMonoBehaviourSingleton<PrefabHolder>._.GetFactionImage(faction);
        AmountText.text = amount.ToString();
    }

}
