// Stand-in for the maker's EduUtils framework: the games' base class (bad answers, the end) and the chapter interface.
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Interface
{
    // Base of every game script; no Awake, Start or Update of its own (the games declare theirs).
    public class GenericMainGameScript<T> : MonoBehaviour
    {
        private readonly List<T> badAnswers = new List<T>();

        // True when the answer was not registered since the last ResetBadAnswers().
        public bool IsUniqueBadAnswer(T answer) => !badAnswers.Contains(answer);

        // Registers the answer; answers whether it was new.
        public bool RegisterBadAnswer(T answer)
        {
            if (badAnswers.Contains(answer))
            {
                return false;
            }
            badAnswers.Add(answer);
            return true;
        }

        public void ResetBadAnswers() => badAnswers.Clear();

        // Ends the game: reports the result and stops the game script.
        public void die(int result)
        {
            Debug.Log("die(" + result + ")");
            enabled = false;
        }
    }

    // The chapters' play list; the host sets the current chapter.
    public class InterfacePlayList
    {
        public static InterfacePlayList ActionList = new InterfacePlayList();

        public int currentChapterIndex;
    }
}

namespace EduUtils.Interface.CapitolInterface
{
    // Base of a chapter screen: nothing the games need beyond a MonoBehaviour.
    public class CapitolInterface : MonoBehaviour
    {
    }
}
