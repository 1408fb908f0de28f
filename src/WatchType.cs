/// <summary>
/// Every assignment, including the one in the constructor, also writes the value's string form into
/// the debug watch table under the given name.
/// </summary>
public class WatchType<T>
{
	string _name;
	T _value;

	public WatchType(string name, T value)
	{
		_name = name;
		Value = value;
	}

	public T Value
	{
		get { return _value; }
		set
		{
			_value = value;
			DebugConsoleBaseBehaviour.watchVars[_name] = System.Convert.ToString(value);
		}
	}
}
