/*
 * Drives quest progress through the QuestManager singleton. SetSubquestDone marks the current
 * subquest finished and fires its events and help messages. When every subquest is done, it moves
 * currentQuest to the first unfinished quest. SetNewQuest then refreshes the quest UI and arms the
 * scene object the new current subquest needs. The current subquest is the first unfinished entry
 * of currentQuest.subquests, so completion follows array order. Take, Camp and Blueprint subquests
 * that are already satisfied when armed call SetSubquestDone again at once, so several can
 * complete in one chain.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public static class QuestCheck
{
    public static void SetSubquestDone()
    {
        QuestManager.instance.QuestNotification();

        // Assumes currentQuest has an unfinished subquest; GetCurrentSubquest returns null when
        // there is none.
        Subquest subquest = GetCurrentSubquest();
        subquest.isDone = true;

        QuestManager.instance.SetSubquestEvents(subquest);

        foreach (string help in subquest.showHelp)
            TutorialManager.instance.ShowMessage(help);

        // IsQuestDone also sets isDone on the quest, and GetNextQuest relies on that to skip it.
        if (IsQuestDone())
        {
            QuestNotification.instance.AddMessage(QuestType.Done, QuestManager.instance.currentQuest);
            Quest newQuest = GetNextQuest();

            QuestManager.instance.currentQuest = newQuest; // gets the next quest from the queue
            
            if (QuestManager.instance.currentQuest != null)
                QuestNotification.instance.AddMessage(QuestType.New, QuestManager.instance.currentQuest);
        }

        // Runs both after an ordinary subquest and after a quest switch, so the next subquest is
        // armed either way; when no unfinished quest remains, nothing is set up.
        if (QuestManager.instance.currentQuest != null)
            SetNewQuest();
    }

    // USED WHEN A QUEST HAS ONLY 1 SUBQUEST OR THE SUBQUEST WE ARE CURRENTLY ON HAS BEEN COMPLETED - SETS A NEW QUEST INSTANCE
    public static void SetNewQuest()
    {
        Subquest currentSubquest = GetCurrentSubquest();

        QuestManager.instance.SetCurrentQuestWindow();
        MiniMapTarget.instance.RefreshQuestTarget();

        // The UI and minimap are refreshed before this return, even when no subquest remains.
        if (currentSubquest == null)
            return;

        // GetType equality matches exact types only; a subclass of any of these types falls
        // through and arms nothing.
        if (currentSubquest.GetType() == typeof(SubquestTalk))
            SetSubquestTalk(currentSubquest);
        else if (currentSubquest.GetType() == typeof(SubquestRepair))
            SetSubquestRepair(currentSubquest);
        else if (currentSubquest.GetType() == typeof(SubquestWait))
            SetSubqestWait(currentSubquest);
        else if (currentSubquest.GetType() == typeof(SubquestTake))
            SetSubquestTake(currentSubquest);
        else if (currentSubquest.GetType() == typeof(SubquestGive))
            SetSubquestGive(currentSubquest);
        else if (currentSubquest.GetType() == typeof(SubquestSwitch))
            SetSubquestSwitch(currentSubquest);        
        else if (currentSubquest.GetType() == typeof(SubquestCamp))
            SetSubquestCamp(currentSubquest);       
        else if (currentSubquest.GetType() == typeof(SubquestBlueprint))
            SetSubquestBlueprint(currentSubquest);
    }

    // ---- SUBQUEST TALK ----
    private static void SetSubquestTalk(Subquest subquest)
    {
        SubquestTalk subquest_Talk = (SubquestTalk)subquest;
        // The NPC is matched by its interactableItem id against the id of the subquest's npc.
        FindNpc(subquest_Talk.npc.id).SetDialogue(subquest_Talk.dialogue_id);
    }

    // ---- SUBQUEST REPAIR ----
    private static void SetSubquestRepair(Subquest subquest)
    {
        SubquestRepair repair = (SubquestRepair)subquest;        
        FindOxygenFilter(repair.machine_id).canRepair = true;
    }

    // ---- SUBQUEST WAIT ---- 
    private static void SetSubqestWait(Subquest subquest)
    {
        SubquestWait wait = (SubquestWait)subquest;
        // Only hands the day count to DayNightCycle; completion is not checked here.
        DayNightCycle.instance.waitDays = wait.days;
    }

    // ---- SUBQUEST TAKE ----
    private static void SetSubquestTake(Subquest subquest)
    {
        // Completes immediately if the item is already in QuestInventory; otherwise nothing is
        // armed here.
        if (CheckIsTaken(((SubquestTake)subquest).item.id))
            SetSubquestDone();
    }

    // ---- SUBQUEST GIVE ----
    private static void SetSubquestGive(Subquest subquest)
    {
        SubquestGive give = (SubquestGive)subquest;        
        FindGiveInteraction(give.id).canUse = true;
    }

    // ---- SUBQUEST SWITCH ----
    private static void SetSubquestSwitch(Subquest subquest)
    {
        SubquestSwitch s_switch = (SubquestSwitch)subquest;    
        FindSwitch(s_switch.switch_id).canUse = true;
    }

    // ---- SUBQUEST CAMP ----
    private static void SetSubquestCamp(Subquest subquest)
    {
        SubquestCamp camp = (SubquestCamp)subquest;    
        BuildingBase buildingBase = FindCamp(camp.base_id);

        // Completes at once when the matching base is already active.
        if (buildingBase.isActive)
            SetSubquestDone();
    }

    // ---- SUBQUEST BLUEPRINT ----
    private static void SetSubquestBlueprint(Subquest subquest)
    {
        SubquestBlueprint blueprint = (SubquestBlueprint)subquest;

        // loop through all blueprints and check if the main item of this craftingItem is taken
        if (CheckIsBlueprintTaken(blueprint.craftingItem.id))
            SetSubquestDone();
    }

    // gets the next quest from the queue
    private static Quest GetNextQuest()
    {
        // Returns null when all quests are done, which ends the quest chain.
        foreach (var quest in QuestManager.instance.quests)
        {
            if (!quest.isDone)
                return quest;
        }
        return null;
    }

    public static bool IsQuestDone()
    {
        Quest quest = QuestManager.instance.currentQuest;

        // A quest with an empty subquests array counts as done.
        foreach(var subquest in quest.subquests)
        {
            if (!subquest.isDone)
                return false;
        }

        quest.isDone = true;
        return true;
    }

    public static Subquest GetCurrentSubquest()
    {
        // Returns null if there is no current quest or every subquest is done.
        Quest quest = QuestManager.instance.currentQuest;

        if (quest == null)
            return null;

        foreach(Subquest subquest in quest.subquests)
        {
            if (!subquest.isDone)
                return subquest;
        }

        return null;
    }

    private static NpcInteraction FindNpc(int id)
    {
        // Each Find helper scans all loaded active objects of its type on every call and returns
        // the first id match, or null when none matches.
        return Object.FindObjectsOfType<NpcInteraction>().Where(x => x.interactableItem.id == id).FirstOrDefault();
    }

    private static FilterInteraction FindOxygenFilter(int id)
    {
        return Object.FindObjectsOfType<FilterInteraction>().Where(x => x.id == id).FirstOrDefault();
    }

    private static GiveQuestItem FindGiveInteraction(int id)
    {
        return Object.FindObjectsOfType<GiveQuestItem>().Where(x => x.id == id).FirstOrDefault();
    }

    private static SwitchInteraction FindSwitch(int id)
    {
        return Object.FindObjectsOfType<SwitchInteraction>().Where(x => x.switch_id == id).FirstOrDefault();
    }

    private static BuildingBase FindCamp(int id)
    {
        return Object.FindObjectsOfType<BuildingBase>().Where(x => x.baseID == id).FirstOrDefault();
    }

    private static bool CheckIsTaken(int id)
    {
        foreach (var item in QuestInventory.instance.questItems)
        {
            if (item.id == id)
                return true;
        }
        
        return false;
    }

    private static bool CheckIsBlueprintTaken(int id)
    {
        var blueprints = BlueprintManager.instance.blueprints;

        // Compares each owned blueprint's id with the id the caller passes, which is the crafting
        // item's id.
        foreach (var item in blueprints)
        {
            if (item.id == id)
                return true;
        }

        return false;
    }

    public static Quest[] GetDoneQuests()
    {
        // Collected in the order of QuestManager.quests.
        List<Quest> doneQuests = new List<Quest>();

        var quests = QuestManager.instance.quests;

        foreach (var q in quests)
        {
            if (q.isDone == true)
                doneQuests.Add(q);
        }

        return doneQuests.ToArray();
    }
}
