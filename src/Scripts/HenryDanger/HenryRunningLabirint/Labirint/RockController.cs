/*
 * Moves the rock cell by cell through a RockGrid in one direction until it meets a blocked cell,
 * an intersection, a grid edge or the exit. Start puts it on _startCell and sends it right. Each
 * Move tweens one cell, and on completion it continues, stops and shows arrows for the open
 * neighbours, or raises OnExitCellReached. An arrow click calls Move in that arrow's direction and
 * raises ArrowClick.
 */
using DG.Tweening;
using EduUtils.GameUtil;
using System;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

public class RockController : MonoBehaviour
{
    /// <summary>
    /// Values double as indexes into _arrows and into ShowArrows' conditions, so both must keep the
    /// order up, right, down, left.
    /// </summary>
    public enum Direction {UP,RIGHT,DOWN,LEFT}

    public event UnityAction OnExitCellReached;
    public event UnityAction ArrowClick;
    
    public ObjectSequence _root;
    /// <summary>
    /// Seconds per one-cell tween, not a speed: larger values move the rock slower.
    /// </summary>
    public float _speed = 1;
    public GameObject[] _arrows;
    public RockGrid _grid;
    public RockCell _startCell;
    public SortingGroup _sortGroup;

    private RockCell _currentCell;
    private Animator _rockAnimator;
    
    public void Start()
    {
        foreach (var arrow in _arrows)
        {
            arrow.AddComponent<MouseEventSystem>().MouseEvent += OnArrowClick;
        }

        _currentCell = _startCell;

        foreach (var item in _arrows)
        {
            item.SetActive(false);
        }

        Move(Direction.RIGHT);
    }

    /// <summary>
    /// Kills the running DOMove without completing it, so its OnComplete does not run and the chain
    /// of steps stops.
    /// </summary>
    public void Stop() {
        transform.DOKill();
    }

    void OnArrowClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            // The arrow's position in _arrows is cast to Direction, e.g. the second arrow moves
            // RIGHT.
            Move((Direction) Array.IndexOf(_arrows, target));
            ArrowClick();
        }
    }

    void Move(Direction direction)
    {
        // Must run first, because PlayAnimationBasedOnTargetDirection reads the Animator from the
        // child this selects.
        SetRockDirection(direction);

        foreach (var item in _arrows)
        {
            item.SetActive(false);
        }

        var nextCell = GetNextCell(direction);
        
        // An occupied next cell leaves the rock in place, idle and facing that way, with arrows
        // offered instead.
        if (nextCell.cellState == RockCell.CellState.OBJECT)
        {
            ShowArrows(_currentCell);
            PlayAnimationBasedOnTargetDirection(direction, true);
            return;
        }
        
        PlayAnimationBasedOnTargetDirection(direction, false);
        SetSortingOrder(nextCell);
            
        transform.DOMove(nextCell._position, _speed)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                // The reached cell becomes current only after the tween ends, so the recursive
                // Move starts from it.
                _currentCell = nextCell; 
                
                if (_currentCell.isExitCell == true)
                {
                    Debug.Log("Level done!");
                    PlayAnimationBasedOnTargetDirection(direction, true);
                    OnExitCellReached?.Invoke();
                    return;
                }

                // CanGoForward only checks that a neighbour exists; an existing but occupied
                // neighbour is caught by the blocked check at the start of the next Move.
                if (_currentCell.isIntersection == true || CanGoForward(direction, _currentCell) == false)
                {
                    ShowArrows(_currentCell);
                    PlayAnimationBasedOnTargetDirection(direction, true);
                    return;
                }

                Move(direction);
            });
    }
    
    private void PlayAnimationBasedOnTargetDirection(Direction direction, bool idlePosition)
    {
        string animationTargetName = "rock_idle";

        switch (direction)
        {
            case Direction.UP :
                animationTargetName = idlePosition ? "rock_spate_idle" : "rock_spate_walking";
                break;
            case Direction.DOWN :
                animationTargetName = idlePosition ? "rock_fata_idle" : "rock_fata_walking";
                break;
            case Direction.RIGHT :
            case Direction.LEFT :
                animationTargetName = idlePosition ? "rock_idle" : "rock_walking";
                break;
            
        }

        // Looked up each time, since SetRockDirection may have switched which child is current.
        _rockAnimator = _root.CurrentChild.GetComponent<Animator>();
        _rockAnimator.Play(animationTargetName);
    }

    private void SetRockDirection(Direction direction)
    {
        switch (direction)
        {
            case Direction.RIGHT:
            case Direction.LEFT:
                _root.setCurrentChildIndex(0);
                var scale = _root.CurrentChild.transform.localScale;
                // Mirrors the side-view child for LEFT with scale X of -1; RIGHT sets it back to
                // 1, overwriting any other X scale.
                scale.x = direction == Direction.LEFT ? -1 : 1;
                _root.CurrentChild.transform.localScale = scale;
                break;
            case Direction.UP:
                _root.setCurrentChildIndex(2);
                break;
            case Direction.DOWN:
                _root.setCurrentChildIndex(1);
                break;
        }
    }

    private void ShowArrows(RockCell cell)
    {
        var cellGridPoint = _grid.getPositionOfDirectChild(cell);

        // An arrow shows only if its neighbour exists and is EMPTY; the Unity object test fails
        // for a missing neighbour before cellState is read.
        bool[] conditions = new[]
        {
            _grid.getAbove(cellGridPoint) && _grid.getAbove(cellGridPoint).cellState == RockCell.CellState.EMPTY,
            _grid.getToRight(cellGridPoint) && _grid.getToRight(cellGridPoint).cellState == RockCell.CellState.EMPTY,
            _grid.getBelow(cellGridPoint) && _grid.getBelow(cellGridPoint).cellState == RockCell.CellState.EMPTY,
            _grid.getToLeft(cellGridPoint) && _grid.getToLeft(cellGridPoint).cellState == RockCell.CellState.EMPTY
        };

        for (int i = 0; i < _arrows.Length; i++)
        {
            _arrows[i].SetActive(conditions[i]);
        }
    }

    bool CanGoForward(Direction direction, RockCell cell)
    {
        switch (direction)
        {
            case Direction.UP:
                return _grid.getAbove(_grid.getPositionOfDirectChild(cell));
            case Direction.RIGHT:
                return _grid.getToRight(_grid.getPositionOfDirectChild(cell));
            case Direction.DOWN:
                return _grid.getBelow(_grid.getPositionOfDirectChild(cell));
            case Direction.LEFT:
                return _grid.getToLeft(_grid.getPositionOfDirectChild(cell));

            default: return false;
        }
    }

    private void SetSortingOrder(RockCell cell)
    {
        // Uses the number after the first underscore in the cell's name, e.g. a cell named x_7
        // sets the rock's group to order 7, the same scheme RockCell uses.
        int id = int.Parse(cell.name.Split('_')[1]);
        _sortGroup.sortingOrder = id;
    }

    private RockCell GetNextCell(Direction direction)
    {
        var currentCellPosition = _grid.getPositionOfDirectChild(_currentCell);
        
        GridPoint nextCellGridPoint = new GridPoint(-1, -1);
            
        switch (direction)
        {
            case Direction.UP:
                nextCellGridPoint = _grid.getPositionAbove(currentCellPosition);
                break;
            case Direction.RIGHT:
                nextCellGridPoint = _grid.getPositionToRight(currentCellPosition);
                break;
            case Direction.DOWN:
                nextCellGridPoint = _grid.getPositionBelow(currentCellPosition);
                break;
            case Direction.LEFT:
                nextCellGridPoint = _grid.getPositionToLeft(currentCellPosition);
                break;
        }
                
        return _grid[nextCellGridPoint.x][nextCellGridPoint.y];
    }
}
