/*
 * Picks a weighted random entry: the weights are summed, one integer from 1 to that sum is drawn,
 * and the entry whose cumulative band holds the draw wins. One overload returns that entry's
 * 1-based position, the other the matching string.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryCalculator {
    
    public static int LotteryCalc(List<int> probData)
    {
        int sampleIndex = 0;

        // 데이터 확률 계산
        int maxSampleRange = 0;
        for (var i = 0; i < probData.Count; i++)
        {
            maxSampleRange += probData[i];
        }

        // 데이터의 계산값 생성
        var calcValue = Random.Range(1, maxSampleRange + 1);

        var beforeProb = 0;

        // 생성된 계산값으로 results 계산
        for (int i = 0; i < probData.Count; i++)
        {
            // Entry i owns the band above beforeProb up to beforeProb plus its weight. With
            // weights 2, 3, 5 the sum is 10; a draw of 4 misses 1–2, lands in 3–5 and returns 2. A
            // zero weight gives an empty band, so that entry is never picked.
            if (calcValue > beforeProb && calcValue <= beforeProb + probData[i])
            {
                return sampleIndex = i + 1;
            }

            beforeProb += probData[i];
        }

        // Reached only when no band matched, such as with an empty list; 0 then means no pick.
        return sampleIndex;

    }

    public static string LotteryCalc(List<string> data, List<int> probData)
    {
        string sampleValue = string.Empty;

        // 데이터 확률 계산
        int maxSampleRange = 0;
        for (var i = 0; i < probData.Count; i++)
        {
            maxSampleRange += probData[i];
        }

        // 데이터의 계산값 생성
        var calcValue = Random.Range(1, maxSampleRange + 1);

        var beforeProb = 0;

        // 생성된 계산값으로 results 계산
        for (int i = 0; i < probData.Count; i++)
        {
            if (calcValue > beforeProb && calcValue <= beforeProb + probData[i])
            {
                // Unlike the int overload this indexes data directly, so data needs at least as
                // many items as probData.
                return sampleValue = data[i];
            }

            beforeProb += probData[i];
        }

        return sampleValue;

    }


}
