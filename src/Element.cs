/*
 * Stores an item's state, level, source and remaining timer. The level picks its config row, which
 * in turn gives its quality. Changes to state or level are pushed to listeners through the two
 * trigger properties.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class Element : SerializableObject
{
	[Serialize("state")] private State _state = State.Selling;
	[Serialize("Level")] private int level = 0;
	[Serialize("SourceType")]public SourceType sourceType { get; set; }
	[Serialize("Timer")]
	public double Timer { get; set; }

	public Property<State> stateTrigger = new Property<State>();
	public Property<int> levelTrigger = new Property<int>();

	public QualityType quality
	{
		get
		{
			return (QualityType)Vo.QualityType;
		}
	}	

	GameConfig.ElemtValue vo = null;
	public GameConfig.ElemtValue Vo
	{
		get
		{
			// The cached row's id is compared with level, so the table is keyed by level; raising
			// Level from 2 to 3 makes the next read fetch row 3.
			if (vo == null || vo.id != level)
			{
				vo = this.GetConfig<GameConfig.ElemtValueCfg>()[Level];
			}
			return vo;
		}
	}

	public Element() { }

	public Element(SerializationInfo info, StreamingContext context) : base(info, context)
	{
		// After loading, the triggers are seeded from the restored fields so listeners start from
		// the saved values.
		stateTrigger.Value = _state;
		levelTrigger.Value = Level;
	}

	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		base.GetObjectData(info, context);
	}

	public int Level
	{
		get { return level; }
		set
		{
			level = value;
			// This always notifies, even when the value is unchanged, unlike the state setter.
			levelTrigger.Value = value;
		}
	}

	public State state
	{
		get { return _state; }
		set
		{
			// Assigning the current state returns here, so the timer is not reset and no
			// notification fires.
			if (_state == value)
			{
				return;
			}

			_state = value;
			stateTrigger.Value = value;

			// Idle clears the timer, Selling restarts it from the level row's GuestReflash, and
			// Boxing restarts it from the basic config's BoxOpenTime.
			switch (value)
			{
				case State.Idle:
					Timer = 0;
					break;

				case State.Selling:
					Timer = Vo.GuestReflash;
					break;

				case State.Boxing:
					Timer = Singleton<ConfigManager>.Instance.BasicConfig.BoxOpenTime;
					break;
			}
		}
	}

	public enum State
	{
		Selling,    //销售中
		Idle,       //空闲
		Boxing      //开盲盒中
	}

	public enum SourceType
	{
		Normal,
		Buy,
		Reward,

	}
}
