/// <summary>
/// Holds the tutorial text in five groups of strings. GetTips returns the group for ids 1 to 5 and
/// null for any other id, so callers must handle a null result.
/// </summary>
public class TutorialConfig {
	public static string[] tip1 ={ "小勇士你好！欢迎来到美丽的童话王国。",
								   "拯救童话王国的重任就要交给你了。",
								   "现在让我来告诉你游戏的基本操作。",
								   "奔跑中，点击屏幕右下方的按钮，可以控制角色跳。跃跳起后，还可再连跳一次。"};
	public static string[] tip2 ={"棒棒哒！现在让我们来学习如果攻击怪物吧。",
								  "很简单，奔跑中，在碰到怪物之前按下屏幕左下角的攻击按钮就可以了"};
	public static string[] tip3 ={ "你很厉害哦！现在来到重点部分了！",
								   "跳起后再按下攻击，可以在空中滑行一段距离！这个操作非常实用哦！",
								   "如果在空中遇到怪物，可以再按一下攻击"};
    public static string[] tip4 ={ "没有看错你，很棒嘛！",
								   "游戏中遇到遇到困难，可以试试直接“全屏清障”，按下攻击键上方的道具按钮试试",
								   "攻击键右方的血瓶还可以补充体力哦！"};
    public static string[] tip5 ={ "教程就到这里，如果还没有全部掌握，可以再来一次。",
								   "拯救童话王国的重任就要交给你了！加油，小勇士！"};
								   
	public static string[] GetTips(int id)
	{
		if(id==1)
			return tip1;
		if(id==2)
			return tip2;
		if(id==3)
			return tip3;
		if(id==4)
			return tip4;
		if(id==5)
			return tip5;
		
		return null;
		
	} 
}
