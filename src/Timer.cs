/// <summary>
/// Raises Tick every interval seconds of game time once started, repeat times in all, or without
/// end when repeat is -1. TimerManager moves it on each frame.
/// </summary>
public class Timer
{
	public delegate void TimerHandler();
	public event TimerHandler Tick;

	private float interval;
	private int repeat;
	private int count;
	private float elapsed;
	private bool running;

	public Timer(float interval, int repeat)
	{
		this.interval = interval;
		this.repeat = repeat;
	}

	public void Start()
	{
		running = true;
	}

	/// <summary>
	/// Starts the count again from zero, so the next tick comes a full interval from now.
	/// </summary>
	public void Restart()
	{
		elapsed = 0;
		count = 0;
		running = true;
	}

	public void Update(float deltaTime)
	{
		if(!running)
			return;
		elapsed += deltaTime;
		if(elapsed < interval)
			return;
		elapsed -= interval;
		count++;
		if(repeat >= 0 && count >= repeat)
			running = false;
		if(Tick != null)
			Tick();
	}
}
