/*
 * Shuffles a copy of a list with Fisher–Yates swaps drawn from Unity's Random, leaving the input
 * list unchanged, so each order is equally likely.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MathUtil
{
    /// <summary>
    /// 随机排序，返回新的列表
    /// </summary>
    public static List<T> RandomSort<T>(List<T> list)
    {
        List<T> sorted = new List<T>(list);
        for (int i = sorted.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = sorted[i];
            sorted[i] = sorted[j];
            sorted[j] = temp;
        }
        return sorted;
    }
}
