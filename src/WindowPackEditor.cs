/*
 * Edits one pack's mob type, amount and delay. The pack is packs[number] of wave WindowPack.number
 * in level WindowWave.number. Amount and delay live in working fields that the buttons change, and
 * after every click, whatever the button, both are written back to the pack; the mob type is
 * written as soon as the popup changes. Back raises isFromPackEditor only while the pack list
 * opens, so that list restores its scroll position.
 */
using UnityEngine;
using System.Linq;

public class WindowPackEditor : WindowMenu
{
    public static int number;
    UILabel _delay;
    UILabel _amount;
    /// <summary>
    /// Working copies of the pack's delay and quantity, seeded in Open.
    /// </summary>
    float _delayValue;
    int _amountValue;

    public override void Open()
    {
        base.Open();

        _delay = controller.editorObject.Find("Labels").FindChild("Delay").FindChild("Value").GetComponent<UILabel>();
        _amount = controller.editorObject.Find("Labels").FindChild("Amount").FindChild("Value").GetComponent<UILabel>();

        _delayValue = GlobalDataKeeper.levels[WindowWave.number].waves[WindowPack.number].packs[number].delay;
        _amountValue = GlobalDataKeeper.levels[WindowWave.number].waves[WindowPack.number].packs[number].quantity;
        _delay.text = _delayValue.ToString();
        _amount.text = _amountValue.ToString();


        UIPopupList scroll = controller.editorObject.Find("MobsList").GetComponent<UIPopupList>();
        scroll.items = System.Enum.GetNames(typeof(Mob)).ToList();
        scroll.onSelectionChange = ChangeMob;
        scroll.selection = GlobalDataKeeper.levels[WindowWave.number].waves[WindowPack.number].packs[number].type.ToString();
    }



    void ChangeMob(string item)
    {
        GlobalDataKeeper.levels[WindowWave.number].waves[WindowPack.number].packs[number].type = (Mob)System.Enum.Parse(typeof(Mob), controller.editorObject.Find("MobsList").GetComponent<UIPopupList>().selection);

    }

    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "AmountMinus_btn":
                _amountValue--;
                if (_amountValue < 0) _amountValue = 0;
                _amount.text = _amountValue.ToString();
                break;
            case "AmountMinus10_btn":
                _amountValue -= 10;
                // Amount never drops below 0; e.g. 5 minus 10 gives 0, not -5.
                if (_amountValue < 0) _amountValue = 0;
                _amount.text = _amountValue.ToString();
                break;
            case "AmountPlus_btn":
                _amountValue++;
                _amount.text = _amountValue.ToString();
                break;
            case "AmountPlus10_btn":
                _amountValue += 10;
                _amount.text = _amountValue.ToString();
                break;
            case "DelayMinus_btn":
                _delayValue--;
                // Delay is a float, so 0.5 minus 1 becomes -0.5 and is then set to 0.
                if (_delayValue < 0)
                    _delayValue = 0;
                _delay.text = _delayValue.ToString();
                break;
            case "DelayPlus_btn":
                _delayValue++;
                _delay.text = _delayValue.ToString();
                break;
            case "Back_btn":
                GlobalDataKeeper.isFromPackEditor = true;
                controller.OpenEditorWindow(EditorMenuWindow.Pack);
                // Reset right after, so other ways of opening the pack list keep their own scroll
                // position.
                GlobalDataKeeper.isFromPackEditor = false;
                break;
            case "Save_btn":
                //	Конвертируем информацию в Xml файл
                SaveToXML.SaveXML();
                break;
        }
        // Runs for every button, so the pack always holds the values on screen; for Back it runs
        // after the pack list has already opened.
        GlobalDataKeeper.levels[WindowWave.number].waves[WindowPack.number].packs[number].quantity = _amountValue;
        GlobalDataKeeper.levels[WindowWave.number].waves[WindowPack.number].packs[number].delay = _delayValue;
    }
}
