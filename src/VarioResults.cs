using System;
using UnityEngine;

[Serializable]
public struct VarioResults
{
    public int totalCount;
    public int correctCount;
    public int iconsTotalCount;
    public int iconsPlacedCount;
    public int iconAndPositionCorrectCount;
    public int positionCorrectCount;
    public int positionWrongCount;
    public int forgottenCount;
}
