/*
 * Keeps an eight-digit candle code in ProgressManager. On Start it either makes a new code or
 * splits the stored one back into digits, then labels the numbered texts with each candle's place
 * in the order. A stored eight-digit code is above 9999999 and is reused, while a smaller value
 * such as 0 causes a new code to be made. CandlePuzzle compares the player's sequence of lit
 * candles against the same saved value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CandleCodeMaker : MonoBehaviour
{

    /// <summary>
    /// One digit per slot, in code order; it needs at least eight entries because both the generate
    /// and split steps index 0 to 7.
    /// </summary>
    public int[] candleNumber;
    public Text[] numberText;
    private int currentSlot;

    void Start()
    {
        // Every generated code is at least 12345678, so this test tells a saved code apart from an
        // unset one.
        if (ProgressManager.instance.data.candleCode < 9999999)
            GenerateTheCode();
        else
            SetTheCode();

        ShowTheCode();
    }

    void GenerateTheCode()
    {
        // Random.Range with int arguments excludes its upper bound, so each digit is 1 to 8; with
        // eight distinct digits the code is an ordering of 1 to 8.
        candleNumber[0] = Random.Range(1, 9);

        // Redraws until this slot is nonzero and differs from every slot before it; each following
        // loop checks one more earlier slot.
        while (candleNumber[1] == candleNumber[0] || candleNumber[1] == 0)
            candleNumber[1] = Random.Range(1, 9);

        while (candleNumber[2] == candleNumber[0] || candleNumber[2] == candleNumber[1] || candleNumber[2] == 0)
            candleNumber[2] = Random.Range(1, 9);

        while (candleNumber[3] == candleNumber[0] || candleNumber[3] == candleNumber[1] || candleNumber[3] == candleNumber[2] || candleNumber[3] == 0)
            candleNumber[3] = Random.Range(1, 9);

        while (candleNumber[4] == candleNumber[0] || candleNumber[4] == candleNumber[1] || candleNumber[4] == candleNumber[2] || candleNumber[4] == candleNumber[3] || candleNumber[4] == 0)
            candleNumber[4] = Random.Range(1, 9);

        while (candleNumber[5] == candleNumber[0] || candleNumber[5] == candleNumber[1] || candleNumber[5] == candleNumber[2] || candleNumber[5] == candleNumber[3] || candleNumber[5] == candleNumber[4] || candleNumber[5] == 0)
            candleNumber[5] = Random.Range(1, 9);

        while (candleNumber[6] == candleNumber[0] || candleNumber[6] == candleNumber[1] || candleNumber[6] == candleNumber[2] || candleNumber[6] == candleNumber[3] || candleNumber[6] == candleNumber[4] || candleNumber[6] == candleNumber[5] || candleNumber[6] == 0)
            candleNumber[6] = Random.Range(1, 9);

        while (candleNumber[7] == candleNumber[0] || candleNumber[7] == candleNumber[1] || candleNumber[7] == candleNumber[2] || candleNumber[7] == candleNumber[3] || candleNumber[7] == candleNumber[4] || candleNumber[7] == candleNumber[5] || candleNumber[7] == candleNumber[6] || candleNumber[7] == 0)
            candleNumber[7] = Random.Range(1, 9);

        // Concatenating the digits gives the decimal code, e.g. 3,1,8,2,5,4,6,7 becomes 31825467,
        // which fits in an int.
        string result = candleNumber[0].ToString();
        result += candleNumber[1].ToString();
        result += candleNumber[2].ToString();
        result += candleNumber[3].ToString();
        result += candleNumber[4].ToString();
        result += candleNumber[5].ToString();
        result += candleNumber[6].ToString();
        result += candleNumber[7].ToString();

        ProgressManager.instance.data.candleCode = int.Parse(result);
    }

    void SetTheCode()
    {
        // Peels digits off from the highest place: each line subtracts the digits already found
        // and divides by the next power of ten, e.g. 31825467 gives 3, then 1825467 / 1000000 = 1,
        // then 825467 / 100000 = 8.
        candleNumber[0] = ProgressManager.instance.data.candleCode / 10000000;
        candleNumber[1] = (ProgressManager.instance.data.candleCode - (candleNumber[0] * 10000000)) / 1000000;
        candleNumber[2] = (ProgressManager.instance.data.candleCode - (candleNumber[1] * 1000000) - (candleNumber[0] * 10000000)) / 100000;
        candleNumber[3] = (ProgressManager.instance.data.candleCode - (candleNumber[2] * 100000) - (candleNumber[1] * 1000000) - (candleNumber[0] * 10000000)) / 10000;
        candleNumber[4] = (ProgressManager.instance.data.candleCode - (candleNumber[3] * 10000) - (candleNumber[2] * 100000) - (candleNumber[1] * 1000000) - (candleNumber[0] * 10000000)) / 1000;
        candleNumber[5] = (ProgressManager.instance.data.candleCode - (candleNumber[4] * 1000) - (candleNumber[3] * 10000) - (candleNumber[2] * 100000) - (candleNumber[1] * 1000000) - (candleNumber[0] * 10000000)) / 100;
        candleNumber[6] = (ProgressManager.instance.data.candleCode - (candleNumber[5] * 100) - (candleNumber[4] * 1000) - (candleNumber[3] * 10000) - (candleNumber[2] * 100000) - (candleNumber[1] * 1000000) - (candleNumber[0] * 10000000)) / 10;
        // The last digit is what remains after all seven higher places are removed.
        candleNumber[7] = (ProgressManager.instance.data.candleCode - (candleNumber[6] * 10) - (candleNumber[5] * 100) - (candleNumber[4] * 1000) - (candleNumber[3] * 10000) - (candleNumber[2] * 100000) - (candleNumber[1] * 1000000) - (candleNumber[0] * 10000000));
    }

    void ShowTheCode()
    {
        for (int i = 0; i < candleNumber.Length; i++)
        {
            // Indexes the text by candle number, not by position: for 31825467, numberText[2]
            // shows 1, numberText[0] shows 2 and numberText[7] shows 3. currentSlot counts up from
            // 0 and is not reset here, so the labels run 1 to 8 on the single call from Start.
            numberText[candleNumber[i] - 1].text = (currentSlot + 1).ToString();
            currentSlot++;
        }
    }

}
