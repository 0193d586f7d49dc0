/*
 * Draws an integer with one Image per digit, choosing each digit's sprite and then laying the
 * digits out left to right. An optional currency image can sit before or after them. ShowNumValue
 * sets the sprites before alignment, because alignment reads the widths SetNativeSize leaves on
 * each digit. Values wider than the available images are capped at all nines. The group is centred
 * or aligned to the left or right edge of this object's RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShowNum : MonoBehaviour 
{


    public int testValue;
    public Image[] numImage;
    public Sprite[] numSprite;
    public float interval;

    public NumAlignmnet numAlignmnet;
    public RectPos rectPos;
    public RectTransform rectTransform;
    public float rectInterval;

    public void ShowNumValue(int value)
    {
        ShowValue(value);
        ShowAlignmnet(value);
    }
    void ShowValue(int value)
    {
        //计算数字位数
        int numLength = value.ToString().Length;
        //如果数字大于最大位数，只显示最大值
        if (value >= Mathf.Pow(10, numImage.Length))
        {
            // With three digit images, 1234 becomes 999.
            value = (int)Mathf.Pow(10, numImage.Length) - 1;
            numLength = value.ToString().Length;
        }

        //根据数字位数显示图片
        for (int i = 0; i < numImage.Length; i++)
        {
            numImage[i].gameObject.SetActive(i < numLength);
        }

        // Digits are taken from the left. For 507: 507 % 1000 / 100 is 5, 507 % 100 / 10 is 0, and
        // 7 / 1 is 7; each result indexes numSprite.
        for (int i = 0; i < numLength; i++)
        {
            //获取每一位数值设置精灵
            numImage[i].sprite = numSprite[(int)((value % Mathf.Pow(10, numLength - i)) / Mathf.Pow(10, numLength - i - 1))];
            numImage[i].SetNativeSize();
        }
    }

    void ShowAlignmnet(int value)
    {
        //计算数字位数
        int numLength = value.ToString().Length;
        //如果数字大于最大位数，只显示最大值
        if (value >= Mathf.Pow(10, numImage.Length))
        {
            // Repeats the cap so both methods agree on the digit count.
            value = (int)Mathf.Pow(10, numImage.Length) - 1;
            numLength = value.ToString().Length;
        }
        //数字总宽度
        float numWidth = interval * (numLength - 1);
        // Example: two 20-wide digits with interval 4 give 4 + 20 + 20 = 44.
        for (int i = 0; i < numLength; i++)
        {
            numWidth += numImage[i].rectTransform.sizeDelta.x;
        }

        //数字和货币总宽度
        if (rectPos != RectPos.None)
        {
            numWidth += rectTransform.sizeDelta.x + (rectPos != RectPos.None ? rectInterval : 0);
        }

        //第一个数字坐标
        float moveNumber = 0;
        //宽度基准
        RectTransform numRect = rectPos == RectPos.Left ? rectTransform : numImage[0].rectTransform;
        //对齐方式
        if (numAlignmnet == NumAlignmnet.Mid)
        {
            // Positions are centres. The group's left edge sits at -numWidth/2, and the first
            // element's centre is half its own width to the right. For width 44 and a 20-wide
            // first digit, that is -12.
            moveNumber = -numWidth / 2 + numRect.sizeDelta.x / 2;
        }
        else if (numAlignmnet == NumAlignmnet.Left)
        {
            // The group's left edge meets the left edge of this object's rect.
            moveNumber = -GetComponent<RectTransform>().sizeDelta.x / 2 + numRect.sizeDelta.x / 2;
        }
        else if (numAlignmnet == NumAlignmnet.Right)
        {
            // The group's right edge meets the right edge of this object's rect.
            moveNumber = -numWidth + GetComponent<RectTransform>().sizeDelta.x / 2 + numRect.sizeDelta.x / 2;
        }

        if (rectPos == RectPos.None)
        {
            for (int i = 0; i < numLength; i++)
            {
                numImage[i].transform.localPosition = new Vector3(moveNumber, 0, 0);
                // Each step moves half of this element's width, half of the next element's width,
                // and the gap. In the example, the second digit lands at -12 + 20 + 4 = 12.
                if (i < numLength - 1)
                    moveNumber += (numImage[i].rectTransform.sizeDelta.x + numImage[i + 1].rectTransform.sizeDelta.x) / 2 + interval;
            }
        }
        else if (rectPos == RectPos.Left)
        {
            // The currency image takes the first position, and the digits follow after
            // rectInterval.
            rectTransform.transform.localPosition = new Vector3(moveNumber, 0, 0);
            moveNumber += (rectTransform.sizeDelta.x + numImage[0].rectTransform.sizeDelta.x) / 2 + rectInterval;
            for (int i = 0; i < numLength; i++)
            {
                numImage[i].transform.localPosition = new Vector3(moveNumber, 0, 0);
                if (i < numLength - 1)
                    moveNumber += (numImage[i].rectTransform.sizeDelta.x + numImage[i + 1].rectTransform.sizeDelta.x) / 2 + interval;
            }
        }
        else if (rectPos == RectPos.Right)
        {
            for (int i = 0; i < numLength; i++)
            {
                numImage[i].transform.localPosition = new Vector3(moveNumber, 0, 0);
                if (i < numLength - 1)
                    moveNumber += (numImage[i].rectTransform.sizeDelta.x + numImage[i + 1].rectTransform.sizeDelta.x) / 2 + interval;
                else
                    moveNumber += (rectTransform.sizeDelta.x + numImage[numLength - 1].rectTransform.sizeDelta.x) / 2 + rectInterval;
            }
            // After the last digit, the step uses the currency width and rectInterval, so the
            // currency image sits just after the digits.
            rectTransform.transform.localPosition = new Vector3(moveNumber, 0, 0);
        }
    }
    public enum NumAlignmnet
    {
        Mid,
        Left,
        Right
    }
    public enum RectPos
    {
        None,
        Left,
        Right
    }
}
