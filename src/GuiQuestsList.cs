/*
 * Draws a vertical strip of quest icon buttons on the left edge, with a book button above them and
 * scroll arrows. The strip is hidden while the quests window or another active GUI is open. The
 * buttons come from GuiQuests.quests, skipping completed, mail and hidden quests, and clicking one
 * opens that quest in GuiQuests. OnQuestsListResize sets the strip height to a whole number of
 * icon rows and runs on resize and quest updates.
 */
using UnityEngine;
using System.Collections;

public class GuiQuestsList : MonoBehaviour {
	public Texture2D upIcon;
	public Texture2D downIcon;
	public Texture2D lineIcon;
	public Texture2D bookIcon;
	public Texture2D bookClosedIcon;
	public GUIStyle questButtonStyle;
	public GUIStyle questNewButtonStyle;
	public GUIStyle questCompletButtonStyle;
	public GUIStyle scrollButtonStyle;
	public GUISkin skin;
	public GUIStyle scrollStyle;
	
	int yPos=100;
	int iconSize=64;
	private float height;
	private Vector2 scroll=new Vector2();
	public static GuiQuestsList instance;
	
	void Awake()
	{
		instance=this;
		Gui.ResizeEvent+=OnQuestsListResize;
		PlayerQuests.QuestsUpdateEvent+=OnQuestsListResize;
		height=GuiScale.height-yPos;
	}
	
	void OnGUI () {
		if(GuiQuests.instance.display)return;
		// The quests window was already ruled out above, so this hides the strip whenever Gui
		// reports another active window.
		if(Gui.isActive&&!GuiQuests.instance.display)return;
		GuiScale.Scale();
		if(Gui.display)
		{
			QuestsList();
		}
	}
		
	void QuestsList(){
		GUI.skin=skin;
		ArrayList quests=GuiQuests.quests;
		if(quests==null)return;
		GUILayout.BeginArea(new Rect(10,yPos,100,height));
		int curHeight=0;
		if(GUILayout.Button(GuiBook.isNew?bookIcon:bookClosedIcon,questButtonStyle))
			GuiBook.Display();
		// The up arrow appears once the view has scrolled at least one icon. It steps back one
		// icon and snaps to 0 at one icon or below, so 128 goes to 64 and then to 0.
		if(scroll.y>=iconSize)
		{
			if(GUILayout.Button(upIcon,scrollButtonStyle))
				{
					scroll.y-=iconSize;
					if(scroll.y<=iconSize)
						scroll.y=0;
				}
				
			
			curHeight+=iconSize;
		}
		
		scroll=GUILayout.BeginScrollView(scroll);
			for (int i = 0;i<quests.Count;i++) {
				if(i>quests.Count)break;
				GuiQuest guiQuest=quests[i] as GuiQuest;
				
				if(guiQuest==null)
					break;
				
				if(guiQuest.playerQuest.completed)
					continue;
				if(guiQuest.playerQuest.questType.isMail)
					continue;
				if(!guiQuest.playerQuest.questType.display)
					continue;
				GUIStyle useStyle=questButtonStyle;
				
				string text=string.Empty;
				if(GUILayout.Button(new GUIContent(guiQuest.icon,text),useStyle))
				{
					// A click opens the quest unless that same quest is already the one on screen.
					if(GuiQuests.instance.display && GuiQuests.currentQuest != guiQuest)
						GuiQuests.instance.Display(guiQuest,0F);
					else if(!GuiQuests.instance.display)
						GuiQuests.instance.Display(guiQuest,0F);
				}
				// curHeight counts the up arrow and every quest drawn, at 64 each. Once it exceeds
				// the strip height, the down arrow is shown.
				curHeight+=iconSize;
			}
		GUILayout.EndScrollView();
		if(curHeight>height)
			if(GUILayout.Button(downIcon,scrollButtonStyle))
			{
				scroll.y+=iconSize;
				// The first step down jumps from 0 to 128, which matches the up arrow's snap from
				// 64 to 0.
				if(scroll.y==iconSize)
					scroll.y+=iconSize;
			}
		GUILayout.EndArea();
	}
	
	void OnQuestsListResize()
	{
		ArrayList quests=GuiQuests.quests;
		if(quests==null)return;
		// The height is rounded down to whole 64-pixel rows below yPos, minus 50. For example, a
		// scaled height of 576 gives (576-100)/64 = 7 rows, so 448-50 = 398.
		int iconCount=((int)GuiScale.height-yPos)/iconSize;
		height=iconSize*iconCount;
		height-=50;
	}
}
