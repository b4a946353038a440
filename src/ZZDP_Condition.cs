using System.Collections.Generic;

/// <summary>
/// One achievement condition: a named counter of ZZDP_Achievements.CustomValues compared with a
/// value, by ">=" or "==". Plain fields, so it is saved and restored with the game.
/// </summary>
public class ZZDP_Condition
{
	private string counter;
	private string op;
	private int value;

	public ZZDP_Condition(string _counter, string _op, int _value)
	{
		counter = _counter;
		op = _op;
		value = _value;
	}

	public string Counter
	{
		get { return counter; }
		set { counter = value; }
	}

	public string Op
	{
		get { return op; }
		set { op = value; }
	}

	public int Value
	{
		get { return this.value; }
		set { this.value = value; }
	}

	/// <summary>
	/// True when the counter exists and compares as the operator says; a counter that was never
	/// created is never met. Any operator other than "==" is read as ">=".
	/// </summary>
	public bool IsMet(Dictionary<string, int> _values)
	{
		if(_values.ContainsKey(Counter) == false) return false;

		if(Op == "==") return _values[Counter] == Value;

		return _values[Counter] >= Value;
	}
}
