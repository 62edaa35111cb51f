/*
 * Typed grid of RockCell in RockCellArray rows, queried by RockController for neighbours.
 */
using EduUtils.GameUtil;
using UnityEngine;

public class RockGrid : GridRepGenereic<RockCell,RockCellArray>
{

}
