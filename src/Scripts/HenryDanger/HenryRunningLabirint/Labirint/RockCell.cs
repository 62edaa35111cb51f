/*
 * Grid cell whose shown child decides whether it holds an obstacle: child 0 means EMPTY and any
 * other child means OBJECT. LateUpdate refreshes this, and isBlocked follows cellState every
 * frame.
 */
using EduUtils.Visual;
using UnityEngine;

public class RockCell : ObjectSequence
{
    public enum CellState
    {
        EMPTY,
        OBJECT
    }

    public bool isBlocked;
    public bool isIntersection;
    public bool isExitCell;

    [SerializeField] private SpriteRenderer[] _cellRenderers;


    public CellState cellState;
    private int lastIndex;

    public Vector3 _position
    {
        get { return transform.position; }
    }

    public void Awake()
    {
        _cellRenderers = GetComponentsInChildren<SpriteRenderer>(true);


        foreach (var renderer in _cellRenderers)
        {
            // Sorting order is the number after the first underscore in the object's name, e.g.
            // x_3 gives order 3 to every child renderer.
            var colId = int.Parse(name.Split('_')[1]);
            renderer.sortingOrder = colId;
        }
    }

    public void LateUpdate()
    {
        if (lastIndex != CurrentChildIndex)
        {
            lastIndex = (int) CurrentChildIndex;
            cellState = lastIndex == 0 ? CellState.EMPTY : CellState.OBJECT;
        }

        isBlocked = cellState == CellState.OBJECT;
    }
}
