/*
 * Defines integer-backed enums for a plan's approval status, its kind, and the planner or approver
 * role acting on it.
 */
namespace Business
{
    public enum PlanStatus:int
    {
        Working=0,
        Unapproved=1,
        Approved=2,
        Denied=3,
        ToApprove1 = 4,
        ToApprove2 = 5,
        ToApprove3 = 6
    }

    public enum PlanType : int
    {
        MonthPlan = 1,
        WeekPlan = 2,
        DayPlan = 3,
        BatchPlan = 4,
        Asm3Day = 5,
        PunchPlan = 6,
        Assemble=7
    }
    public enum RoleType : int
    {
        PlannerA = 1,
        PlannerB=2,        
        /// <summary>
        /// Approver values start at 11, apart from planner values 1 and 2.
        /// </summary>
        ApproverA = 11,
        ApproverB = 12,
        ApproverC = 13,
        ApproverD=14
    }
}
