/*
 * Serializable row of RockCell references; the size goes to the base constructor.
 */
using EduUtils.Common;

[System.Serializable]
public class RockCellArray : MultiDimensionalArray<RockCell>
{
    public RockCellArray(int size) : base(size)
    {
    }
}
