/*
 * Stores a callback through Init and invokes it each time ShowResult is called.
 */
using UnityEngine;
using System;
using Utility;

public class EnchantSealAnimEvent : MonoBehaviour
{
    private Action _onShowResult;

    public void Init(Action onShowResult)
    {
        _onShowResult = onShowResult;
    }

    public void ShowResult()
    {
        _onShowResult();
    }
}
