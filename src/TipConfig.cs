/// <summary>
/// Supplies the dialogue shown when adventure levels 1, 5, 9, 13, 17, 21 and 24 are entered. For
/// each of these levels, a content array and an icon array run in parallel, so index i pairs a line
/// of text with the speaker's icon name; the two arrays always have the same length. GetTipContent
/// and GetTipIcon select the pair by level, and GetTipIconSize gives the pixel size for an icon
/// name. ShouldShowTip and SetTipShowed use a PlayerPrefs flag for each level so the dialogue
/// appears only once.
/// </summary>
public class TipConfig
{
    /// <summary>
    /// Defaults to false and is not read or written anywhere in this class.
    /// </summary>
    public static bool bShowTipDialog=false;
	/// <summary>
	/// The key for a level is this prefix directly followed by the number, with no separator, as in
	/// "enter_guanka5".
	/// </summary>
	private static string GUANGKA_ENTER_KEY_PREFIX="enter_guanka";
    public static string[] tip1content = {"大家好，我就是人见人爱花见花开的猪猪侠"
                                         ,"我是怪物研究社的社长，超人强！菜鸟，还不给我退下。"
                                         ,"社长？居然是传说中的社长大人，真是高大威武，霸气测漏~~"
                                         ,"<(￣︶￣)>……"
                                         ,"请让我加入你们的研究社吧！ ╯ 3╰"
                                         ,"你？胆子太小，身手又不够敏捷。想要加入怪物研究社，追上我再说！"
                                         ,"哼，居然敢小瞧我，(///￣皿￣)○～［哪~里跑?!］ "};
    /// <summary>
    /// Must match tip1content one for one; adding a line to one array without the other misaligns
    /// every later speaker.
    /// </summary>
    public static string[] tip1Name = {"tip_icon_ggbond"
                                      ,"tip_icon_crq"
                                      ,"tip_icon_ggbond"
                                      ,"tip_icon_crq"
                                      ,"tip_icon_ggbond"
                                      ,"tip_icon_crq"
                                      ,"tip_icon_ggbond"};
    public static string[] tip5content = {"没想到这个菜鸟还真有两把刷子。"
                                         ,"被我追上了吧，o(*≧▽≦)ツ 从今天起，我就是怪兽研究社的一员了！哦也"
                                         ,"加入了怪物研究社，就要肩负起保护童话世界的重任！你准备好了吗？"
                                         ,"迷糊老师，你怎么在这里？这家伙能力太差，还是先做候补社员吧。"
                                         ,"(；′⌒`)  候补社员？"
                                         ,"欢迎你的加入，我是菲菲。"
                                         ,"(=・ω・=) 好漂亮！候补就候补，是金子总会发光的"};
    public static string[] tip5Name = {"tip_icon_crq"
                                      ,"tip_icon_ggbond"
                                      ,"tip_icon_teacher"
                                      ,"tip_icon_crq"
                                      ,"tip_icon_ggbond"
                                      ,"tip_icon_feifei"
                                      ,"tip_icon_ggbond"};
    public static string[] tip9content = {"通过之前的试练，我已经看到了你们的潜力。现在，你们要接受新的重任。"
                                         ,"童话世界的铁拳虎、神木猿、冰封鹿、火焰鹤、石甲熊分别可以操控金木水火土五种元素。"
                                         ,"而五灵锁可以将这五种兽形战士转换成能量储存起来，使佩戴它的主人拥有变身的超强能力。"
                                         ,"从今天起，你们就是五灵锁的新主人。保卫童话世界的重任就交给你们了。"
                                         ,"迷糊老师，我们一定不会让你失望的。"};
	public static string[] tip9Name = {"tip_icon_teacher"
									   ,"tip_icon_teacher"
									   ,"tip_icon_teacher"
									   ,"tip_icon_teacher"
									   ,"tip_icon_all"};
	public static string[] tip13content = {"各位观众，我们的城市正在遭受恐怖怪物的袭击。"
										  ,"勇敢的怪物研究社的成员们，该我们出场了！"
										  ,"嗯，让它们瞧瞧五灵威力的厉害！"};
    public static string[] tip13Name = {"tip_icon_teacher"
									   ,"tip_icon_crq"
									   ,"tip_icon_ggbond"};
	public static string[] tip17content = {"魔龙王！看来童话世界将有灾难要降临了。"
										  ,"迷糊老师，你这是什么意思？"
										  ,"猪猪侠，小心！啊~"
										  ,"菲菲！菲菲！你醒一醒！"};
    public  static string[] tip17Name = {"tip_icon_teacher"
									   ,"tip_icon_ggbond"
									   ,"tip_icon_feifei"
									   ,"tip_icon_ggbond"};
    public static string[] tip21content = {"猪猪侠，你要做什么！"
    									  ,"不能再这样下去了。我要释放所有的五灵威力召唤五灵王！"
    									  ,"可是，可是这样强大的五灵威力也会把你自己吞噬的"
    									  ,"猪…猪…侠……不要……"
    									  ,"菲菲……超人强，波比，呆呆，迷糊老师，童话世界的朋友们……再见……"};
  	public static string[] tip21Name = {"tip_icon_crq"
  									   ,"tip_icon_ggbond"
  									   ,"tip_icon_teacher"
  									   ,"tip_icon_feifei"
  									   ,"tip_icon_ggbond"};
  	public static string[] tip24content = {"终于，结束了吗？我，我还活着！"
  									      ,"我的英雄们，谢谢你们。你们让童话世界恢复了和平。"
  									      ,"国王殿下，这是我们应该做的。"
  									      ,"我为拥有你们这样勇敢的子民感到骄傲"
  									      ,"能为您战斗，是我们的荣幸"
  									      ,"现在，我要给你们本国最高的赏赐"
  									      ,"愚蠢的家伙，你们真以为黑暗势力那么容易就会被打倒？太天真了！"								      
  									      ,"啊……你是谁？"
  									      ,"我们走着瞧。"
								      	  ,"看来，为了真正的和平，还有很长一段路要走啊。"};
  	public static string[] tip24Name = {"tip_icon_ggbond"
  									   ,"tip_icon_king"
  									   ,"tip_icon_feifei"
  									   ,"tip_icon_king"
  									   ,"tip_icon_crq"
  									   ,"tip_icon_king"
  									   ,"tip_icon_butterfly"
	  								   ,"tip_icon_all"
  									   ,"tip_icon_konglong"	
  									   ,"tip_icon_king"};
  									   
     /// <summary>
     /// An on-screen guide made of eight separate strings, not paired with any icon array.
     /// </summary>
     public static string[] guide_tip = {"按这里进行跳跃"
		   								 ,"按这里进行跳跃"
		   								 ,"跳跃后还可再次跳跃"
		   								 ,"按这里进行攻击"
		   								 ,"按这里进行跳跃"
		   								 ,"跳跃后按攻击可滑翔"
		   								 ,"按这里使用全屏清怪道具"
		   								 ,"俺这里使用补血道具"};
  	 public static string[] guank_tip = {"勇士，欢迎你的到来先来学习一下游戏的玩法吧，请点击屏幕"};									   					   
    /// <summary>
    /// Returns null for levels without dialogue. The level numbers here must match GetTipIcon and
    /// ShouldShowTip, or a tip could be offered with no text.
    /// </summary>
    public static string[] GetTipContent(int level)
    {
        if (level == 1) return tip1content;
        if (level == 5) return tip5content;
        if (level == 9) return tip9content;
        if (level == 13) return tip13content;
        if (level == 17) return tip17content;
        if (level == 21) return tip21content;
        if (level == 24) return tip24content;
        return null;
    }
    public static string[] GetTipIcon(int level)
    {
        if (level == 1) return tip1Name;
        if (level == 5) return tip5Name;
        if (level == 9) return tip9Name;
        if (level == 13) return tip13Name;
        if (level == 17) return tip17Name;
        if (level == 21) return tip21Name;
        if (level == 24) return tip24Name;
        return null;
    }
    /// <summary>
    /// Names not listed here get the 256 by 256 default. Because .Equals is called on the argument,
    /// name must not be null.
    /// </summary>
    public static UnityEngine.Vector2 GetTipIconSize(string name)
    {
        UnityEngine.Vector2 size = new UnityEngine.Vector2(); 
        size.x=256;
        size.y=256;
        
        if (name.Equals("tip_icon_all")) {size.x= 237;size.y= 285;}
		else if (name.Equals("tip_icon_butterfly")) {size.x=324;size.y=285;}
		else if (name.Equals("tip_icon_crq")) {size.x=183;size.y=285;}
		else if (name.Equals("tip_icon_feifei")) {size.x=183;size.y=297;}
		else if (name.Equals("tip_icon_ggbond")) {size.x=183;size.y=279;}
		else if (name.Equals("tip_icon_king")) {size.x=216;size.y=306;}
		else if (name.Equals("tip_icon_konglong")) {size.x=162;size.y=282;}
		else if (name.Equals("tip_icon_teacher")) {size.x=174;size.y=282;}
		
        return size;
    }
    /// <summary>
    /// Returns true only for one of the seven dialogue levels whose key is missing, which GetInt
    /// reports as -1. Other levels always return false.
    /// </summary>
    public static bool ShouldShowTip(int level)
    {
        if (level == 1 || level == 5 || level == 9 || level == 13 || level == 17 || level == 21 || level == 24)
        {
			int value=UnityEngine.PlayerPrefs.GetInt(GUANGKA_ENTER_KEY_PREFIX+level.ToString(), -1);
			// Any stored value other than -1 counts as already shown, so the 1 written by
			// SetTipShowed hides the dialogue for good.
			if (value==-1) return true;
        }
        return false;

    }
    /// <summary>
    /// Call this after the dialogue is shown; without it, ShouldShowTip keeps returning true every
    /// time the level is entered.
    /// </summary>
    public static void SetTipShowed(int level)
    {
        UnityEngine.PlayerPrefs.SetInt(GUANGKA_ENTER_KEY_PREFIX+level.ToString(), 1);
    }
}
