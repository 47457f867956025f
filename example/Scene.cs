/*
 * Sets up a fresh game world for a run. It resets the engine and every game static, creates the
 * root objects inactive, and attaches GameCore and the views. Each view's public fields are filled
 * by reflection: each component field becomes a child named after the field, and that child's own
 * fields are filled the same way. BuildUnion and BuildMall then regroup children under their
 * panels, add the named widgets the views look up, and hide the sub-panels. Roots are activated
 * only at the end, once every field and child they reach for exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the scene the way Unity would load it: each object starts inactive, gets its components
/// and inspector fields, and is then activated. A view's fields become child objects named after the
/// field, item templates become prefabs, and lists get the counts and names that the code relies on.
/// It also registers the prefabs that the code loads: blank placeholders, but RulePanel.
/// </summary>
public static class Scene
{
	/// <summary>
	/// serverData null keeps the server's current DataPath. Reset and ClearGameStatics come first
	/// so that a second Build in the same process starts from an empty world.
	/// </summary>
	public static void Build(string serverData)
	{
		Engine.Reset();
		ClearGameStatics();
		if (serverData != null)
			GameServer.Server.DataPath = serverData;

		GameObject gameCore = Root("gameCore");
		GameObject uiCamera = Root("UICamera");
		GameObject mainPanel = Root("MainPanel");
		GameObject loadingPanel = Root("LoadingPanel");
		GameObject unionPanel = Root("MyUnionPanel");
		GameObject mallPanel = Root("MallPanel");
		GameObject mover = Root("MovePath");
		GameObject sample = Root("SampleInfo");

		// The panel fields are set by hand before activation because GameCore's Awake copies them
		// into Globe.
		GameCore core = gameCore.AddComponent<GameCore>();
		core.UICamera = uiCamera;
		core.MainPanel = mainPanel;
		core.LoadingPanel = loadingPanel;
		core.MyUnionPanel = unionPanel;
		gameCore.AddComponent<GetBattleResult>();

		MainView main = mainPanel.AddComponent<MainView>();
		// Every null public field is filled with a child of its own name: tipLabel becomes a child
		// "tipLabel" carrying a UILabel, and rightFunction becomes a bare child GameObject.
		Fields(main);
		// The right function bar is covered while a view is open.
		main.rightFunction.SetActive(false);

		BuildUnion(unionPanel.AddComponent<MyUnionView>());
		BuildMall(mallPanel.AddComponent<MallView>());

		mover.AddComponent<Renderer>();
		// Three waypoints at (0.6, 0), (0.6, 0.6) and (0, 0.6), each its own inactive root named
		// WayPoint1 to WayPoint3.
		mover.AddComponent<MovePath>().wayPoints = new[] { WayPoint(1, 0.6f, 0), WayPoint(2, 0.6f, 0.6f), WayPoint(3, 0, 0.6f) };
		sample.AddComponent<SampleInfo>();

		foreach (string panel in new[] { "VipDesPanel", "StarSoulStudyPanel", "ExpeditionSelectBossPanel", "BaseWarSelectPanel", "UnionBuildPanel", "ExpeditionPanel", "BaseWarBattlePanel", "ShopPanel", "DiggingsPanel" })
			Engine.CreatePrefab(panel, "Prefab/" + panel);
		// This is the only registered prefab that gets a component; its ruleLabel field is filled
		// as a child like any view field.
		Fields(Engine.CreatePrefab("RulePanel", "Prefab/RulePanel").AddComponent<InitRulePanel>());

		// gameCore comes first: its Awake fills Globe, which the views' Awake use.
		foreach (GameObject root in Engine.Roots.ToList())
		{
			// LoadingPanel is left inactive; Globe.SetLoadingPanelAtive shows it when needed.
			if (root != loadingPanel)
				root.SetActive(true);
		}
	}

	/// <summary>
	/// The grids are created before Fields runs, so Fields finds those fields already set and
	/// leaves them. checkPanelGrid reuses the UIGrid on checkMemberItemPanel rather than making a
	/// new child.
	/// </summary>
	static void BuildUnion(MyUnionView view)
	{
		GameObject panel = view.gameObject;
		view.mainMemberItemPanel = Grid(panel, "mainMemberItemPanel");
		view.mainLogItemPanel = Grid(panel, "mainLogItemPanel");
		view.researchCenterItemPanel = Grid(panel, "researchCenterItemPanel");
		view.donateRankItemPanel = Grid(panel, "donateRankItemPanel");
		view.recordItemPanel = Grid(panel, "recordItemPanel");
		view.checkMemberItemPanel = Grid(panel, "checkMemberItemPanel");
		view.checkPanelGrid = view.checkMemberItemPanel.GetComponent<UIGrid>();
		// The listed template fields always become prefabs carrying a BoxCollider and the given
		// item view, whose own labels and buttons are filled recursively.
		Fields(view, new Dictionary<string, Type>
		{
			{ "mainInstanceMemberObj", typeof(InitMyUnionItemView) },
			{ "mainInstanceLogObj", typeof(InitMyUnionItemView) },
			{ "checkMemberItem", typeof(InitMyUnionItemView) },
			{ "researchCenterInstanceObj", typeof(InitUnionSkillPetView) },
			{ "donateRankItem", typeof(InitDonateRankView) },
			{ "recordInstanceObj", typeof(InitUnionRecordItemView) }
		});
		// Fields must have created managerItemPopupList first. The four titles are in the same
		// order as union_limit 1 to 4 in InitMyUnionItemView.
		view.managerItemPopupList.items = new List<string> { "会长", "元老", "精英", "成员" };
		view.managerItemPopupList.onChange = view.OnPopListChange;

		// Each panel holds its own widgets.
		Nest(panel, "ResearchCenterPanel", "researchCenter");
		// Every direct child whose name starts with a prefix moves under the holder. For example,
		// "donate" moves donateRankItemPanel under donatePanel, while donatePanel itself is
		// skipped as the holder.
		Nest(panel, "donatePanel", "donate");
		Nest(panel, "joinCheckPanel", "noJoinChenkBg", "checkMemberItemPanel");
		Nest(panel, "managerItem", "managerItem", "deleteUnionMemberButton", "privateLetterButton");
		Nest(panel, "acitveManagerPanel", "acitve");
		Nest(panel, "unionBattleSettingPanel", "unionBattleMemberCountLabel", "nextButton", "previousButton");
		Nest(panel, "getGameObj", "buildOutPutLabel", "attackOutPutLabel", "loseLabel", "myGetGoldLabel", "pointOutPutLabel", "unionGoldLabel", "unionJobLabel", "getButton");
		Nest(panel, "recordPanel", "record");

		// The donate buttons are named by the build points they give; the lineup rows by activity
		// id, the setting buttons by activity type; 15 opponent slots a page.
		view.donateButton = new[] { "10", "50", "100", "500" }.Select(points => Widget<UIButton>(view.donatePanel, points)).ToList();
		foreach (string id in new[] { "19", "20", "21" })
			view.acitveManagerInitItemView.Add(Widget<InitMyUnionItemView>(view.acitveManagerPanel, id));
		foreach (string type in new[] { "1000", "2000", "3000" })
			view.acitveManagerSettingButton.Add(Widget<UIButton>(view.acitveManagerPanel, type));
		// The slots are named "0" to "14", each with a BoxCollider so it can be clicked, and a
		// "name" label.
		for (int i = 0; i < 15; i++)
		{
			GameObject slot = Child(view.unionBattleSettingPanel, i.ToString());
			slot.AddComponent<BoxCollider>();
			view.unionBttleUnionList.Add(slot);
			view.unionBattleUnionNameList.Add(Widget<UILabel>(slot, "name"));
		}
		// These are hidden after building, so their children exist but stay inactive until the
		// view opens the panel.
		foreach (GameObject hidden in new[] { view.ResearchCenterPanel, view.donatePanel, view.joinCheckPanel, view.managerItem, view.acitveManagerPanel, view.unionBattleSettingPanel, view.getGameObj, view.recordPanel, view.newJoinCheckSprite, view.memberNewJoinCheckSprite })
			hidden.SetActive(false);
	}

	/// <summary>
	/// The grid is set before Fields so that it is kept, and the two VIP labels are then placed at
	/// fixed positions.
	/// </summary>
	static void BuildMall(MallView view)
	{
		view.mallItemPanel = Grid(view.gameObject, "mallItemPanel");
		view.grid = view.mallItemPanel.GetComponent<UIGrid>();
		Fields(view, new Dictionary<string, Type> { { "instanceObj", typeof(InitMallItemView) } });
		view.needRMBLabel.transform.localPosition = new Vector3(-200, 150, 0);
		view.nextVipLvLabel.transform.localPosition = new Vector3(0, 150, 0);
		// The prefab's close button hides the mall through the UIButtonActivate wired in its inspector.
		UIButtonActivate close = Widget<UIButton>(view.gameObject, "closeButton").gameObject.AddComponent<UIButtonActivate>();
		close.target = view.gameObject;
		close.state = false;
	}

	// A fresh start, as a new process has it: the game's static fields back to their defaults.
	static void ClearGameStatics()
	{
		// Types whose names begin with "<" are skipped.
		foreach (Type type in typeof(GameCore).Assembly.GetTypes().Where(t => !t.Name.StartsWith("<")))
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// Constants and readonly fields are left alone. Setting null on a value-type field
				// through reflection gives that type's default, so ints become 0.
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, null);
			}
		}
	}

	/// <summary>
	/// Template names are checked first, so a template field is replaced even when it is already
	/// set. Other fields that already hold a value are kept. GameObject, Transform and Component
	/// fields get a child named after the field, and fields of any other type are left untouched.
	/// </summary>
	static void Fields(MonoBehaviour view, Dictionary<string, Type> templates = null)
	{
		foreach (FieldInfo field in view.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			if (templates != null && templates.TryGetValue(field.Name, out Type item))
			{
				GameObject prefab = Engine.CreatePrefab(field.Name);
				prefab.AddComponent<BoxCollider>();
				// The item component is filled with no templates, so its own template-named fields
				// would become plain children.
				Fields((MonoBehaviour)prefab.AddComponent(item));
				field.SetValue(view, prefab);
			}
			else if (field.GetValue(view) != null)
				continue;
			else if (type == typeof(GameObject))
				field.SetValue(view, Child(view.gameObject, field.Name));
			else if (type == typeof(Transform))
				field.SetValue(view, Child(view.gameObject, field.Name).transform);
			else if (typeof(Component).IsAssignableFrom(type))
				field.SetValue(view, Widget(view.gameObject, field.Name, type));
		}
	}

	static Component Widget(GameObject parent, string name, Type type)
	{
		GameObject widget = Child(parent, name);
		Component component = widget.AddComponent(type);
		// Only buttons and inputs get a collider to receive clicks; the new component's own fields
		// are then filled recursively.
		if (component is UIButton || component is UIInput)
			widget.AddComponent<BoxCollider>();
		Fields((MonoBehaviour)component);
		return component;
	}

	static T Widget<T>(GameObject parent, string name) where T : Component => (T)Widget(parent, name, typeof(T));

	static Transform Grid(GameObject parent, string name)
	{
		GameObject grid = Child(parent, name);
		grid.AddComponent<UIGrid>();
		return grid.transform;
	}

	static void Nest(GameObject view, string panel, params string[] prefixes)
	{
		// The child list is copied before any reparenting, since moving a child changes the
		// parent's children.
		List<Transform> children = Program.Children(view.transform).ToList();
		// First throws when no direct child has the panel's name.
		Transform holder = children.First(child => child.name == panel);
		foreach (Transform child in children)
		{
			if (child != holder && prefixes.Any(prefix => child.name.StartsWith(prefix)))
				child.parent = holder;
		}
	}

	static Transform WayPoint(int number, float x, float y)
	{
		GameObject point = Root("WayPoint" + number);
		point.transform.localPosition = new Vector3(x, y, 0);
		return point.transform;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// Created inactive so nothing wakes until Build activates it.
	/// </summary>
	static GameObject Root(string name)
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		return root;
	}
}
