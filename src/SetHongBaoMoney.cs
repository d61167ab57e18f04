/*
 * Drives one red-envelope amount panel whose number comes from its object name. Awake sets the
 * panel's starting look. SetHongShow later writes an amount, or with no amount returns panel 4 to
 * its withdraw-button state; panel 2 is never changed.
 */
using ET;
using UnityEngine;

public class SetHongBaoMoney : MonoBehaviour
{
    int index = -1;
    public int isJiaShuJiaoShui = -1;
    void Awake()
    {
        
        // The index is the name with "Panel" removed, so "Panel3" gives 3. A name whose remainder
        // isn't an integer makes int.Parse throw in Awake.
        string indexText= gameObject.name.Replace("Panel", "");
        index = int.Parse(indexText);
        switch (index)
        {
            case 1:
                transform.Find("Label").GetComponent < UILabel>().text = "";
                break;
            case 2:
                break;
            case 3:
                transform.Find("Label").GetComponent<UILabel>().text = "";
                break;
            case 4:
                // Panel 4 starts with the withdraw button visible and the envelope sprite and
                // amount hidden.
                transform.Find("TiXianBtn").gameObject.SetActive(true);
                transform.Find("SpriteHB").gameObject.SetActive(false);
                transform.Find("Label").gameObject.SetActive(false);
                break;
            default:break;
        }
    }

    void Start()
    {

    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {
        isJiaShuJiaoShui = -1;
    }

    void Update()
    {
        
    }

    public void SetHongShow( string hongBao= null)
    {
        // A null or empty amount only matters for panel 4, which goes back to the withdraw button;
        // panels 1 and 3 keep their last amount.
        if (string.IsNullOrEmpty(hongBao))
        {
            switch (index)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    
                    break;
                case 4:
                    transform.Find("TiXianBtn").gameObject.SetActive(true);
                    transform.Find("SpriteHB").gameObject.SetActive(false);
                    transform.Find("Label").gameObject.SetActive(false);
                    break;
                default: break;
            }
        }
        else
        {
            switch (index)
            {
                case 1:
                    transform.Find("Label").GetComponent<UILabel>().text = hongBao;
                    transform.Find("Label").gameObject.SetActive(true);
                    break;
                case 2:
                    break;
                case 3:
                    transform.Find("Label").GetComponent<UILabel>().text = hongBao;
                    transform.Find("Label").gameObject.SetActive(true);
                    break;
                // Panel 4 swaps the withdraw button for the envelope sprite and shows the amount
                // exactly as given, with no formatting.
                case 4:
                    transform.Find("TiXianBtn").gameObject.SetActive(false);
                    transform.Find("SpriteHB").gameObject.SetActive(true);
                    transform.Find("Label").GetComponent<UILabel>().text = hongBao;
                    transform.Find("Label").gameObject.SetActive(true);
                    break;
                default: break;
            }
        }
    }

}
