// Stand-in for the maker's EduUtils framework: draws without repeats, move times, shuffling, grids, extensions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Common;
using UnityEngine;

namespace EduUtils.GameUtil
{
    // Draws numbers without repeats: the indices 0..Count-1 of a collection, or the values min..max.
    // The optional bool arguments are taken as the callers pass them and change nothing.
    public class Randomizer
    {
        public RandomRule randomRule { get; }

        public Randomizer(ICollection items, bool flag = false)
        {
            randomRule = new RandomRule(0, (items == null ? 0 : items.Count) - 1);
        }

        public Randomizer(int min, int max, bool flag = false)
        {
            randomRule = new RandomRule(min, max);
        }

        // A number not drawn nor blocked this round, recorded as the last block; with none left a new round starts first.
        public int getRandom(bool flag = false)
        {
            if (!randomRule.hasNumbersLeft())
            {
                randomRule.Reset();
            }
            var free = randomRule.Free();
            if (free.Count == 0)
            {
                throw new InvalidOperationException("Randomizer: nothing to draw");
            }
            int number = free[UnityEngine.Random.Range(0, free.Count)];
            randomRule.addBlock(number);
            return number;
        }
    }

    // One round of a Randomizer: the numbers blocked (drawn or added) and the last block.
    public class RandomRule
    {
        private readonly int min, max;
        private readonly HashSet<int> blocked = new HashSet<int>();
        private int lastBlock;

        public RandomRule(int min, int max)
        {
            this.min = min;
            this.max = max;
        }

        public bool hasNumbersLeft() => getNumbersLeft() > 0;

        public int getNumbersLeft() => Free().Count;

        // A new round: nothing blocked.
        public void Reset() => blocked.Clear();

        public void addBlock(int number)
        {
            blocked.Add(number);
            lastBlock = number;
        }

        public int getLastBlock() => lastBlock;

        internal List<int> Free() => Enumerable.Range(min, Math.Max(0, max - min + 1)).Where(n => !blocked.Contains(n)).ToList();
    }

    // The time of a move: `duration` seconds for each `distance` units.
    public class TimeCalculator
    {
        private readonly float distance, duration;

        public TimeCalculator(float distance, float duration)
        {
            this.distance = distance;
            this.duration = duration;
        }

        public float calcTime(Vector3 from, Vector3 to) => (from - to).magnitude / distance * duration;
    }

    public static class ArrayUtils
    {
        // Shuffles the array in place.
        public static void randomize<T>(ref T[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                (array[i], array[j]) = (array[j], array[i]);
            }
        }
    }

    [Serializable]
    public struct GridPoint
    {
        public int x;
        public int y;

        public GridPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    // Its direct children (TCell components) as a grid by their positions: grid[x][y], x the column from the left,
    // y the row from the bottom (coordinates within 0.1 are one line). Built on the first query.
    public class GridRepGenereic<TCell, TArray> : MonoBehaviour where TCell : Component where TArray : MultiDimensionalArray<TCell>
    {
        private TArray[] columns;
        private Dictionary<TCell, GridPoint> points;

        public TArray this[int x] => Columns[x];

        private TArray[] Columns => columns ?? Build();

        public GridPoint getPositionOfDirectChild(TCell cell) => Columns != null && cell != null && points.TryGetValue(cell, out var p) ? p : new GridPoint(-1, -1);

        public GridPoint getPositionAbove(GridPoint p) => new GridPoint(p.x, p.y + 1);

        public GridPoint getPositionBelow(GridPoint p) => new GridPoint(p.x, p.y - 1);

        public GridPoint getPositionToLeft(GridPoint p) => new GridPoint(p.x - 1, p.y);

        public GridPoint getPositionToRight(GridPoint p) => new GridPoint(p.x + 1, p.y);

        public TCell getAbove(GridPoint p) => CellAt(getPositionAbove(p));

        public TCell getBelow(GridPoint p) => CellAt(getPositionBelow(p));

        public TCell getToLeft(GridPoint p) => CellAt(getPositionToLeft(p));

        public TCell getToRight(GridPoint p) => CellAt(getPositionToRight(p));

        // The cell there, or null past the edge.
        private TCell CellAt(GridPoint p) => p.x >= 0 && p.x < Columns.Length && p.y >= 0 && p.y < columns[p.x].elements.Length ? columns[p.x][p.y] : null;

        private TArray[] Build()
        {
            var cells = transform.Cast<Transform>().Select(t => t.GetComponent<TCell>()).Where(c => c != null).ToList();
            var xs = Lines(cells.Select(c => c.transform.position.x));
            var ys = Lines(cells.Select(c => c.transform.position.y));
            columns = xs.Select(x => (TArray)Activator.CreateInstance(typeof(TArray), ys.Count)).ToArray();
            points = new Dictionary<TCell, GridPoint>();
            foreach (var cell in cells)
            {
                var p = new GridPoint(Nearest(xs, cell.transform.position.x), Nearest(ys, cell.transform.position.y));
                columns[p.x][p.y] = cell;
                points[cell] = p;
            }
            return columns;
        }

        private static List<float> Lines(IEnumerable<float> values)
        {
            var lines = new List<float>();
            foreach (var v in values.OrderBy(v => v))
            {
                if (lines.Count == 0 || v - lines[lines.Count - 1] > 0.1f)
                {
                    lines.Add(v);
                }
            }
            return lines;
        }

        private static int Nearest(List<float> lines, float v) => lines.IndexOf(lines.OrderBy(l => Mathf.Abs(l - v)).First());
    }

    public static class GameObjectExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            var found = gameObject.GetComponent<T>();
            return found != null ? found : gameObject.AddComponent<T>();
        }

        public static GameObject[] GetChildrenAsGameObjects(this Transform transform) => transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
    }
}
