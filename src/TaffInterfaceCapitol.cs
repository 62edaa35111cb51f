/*
 * Sets the chapter indicator's shown child to the current chapter index from the play list when
 * the object awakes.
 */
using EduUtils.Interface.CapitolInterface;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Visual;

public class TaffInterfaceCapitol : CapitolInterface {
    public ObjectSequence capIndicator;

    public void Awake()
    {
        capIndicator.setCurrentChildIndex(EduUtils.Interface.InterfacePlayList.ActionList.currentChapterIndex);
    }
}
