// Stand-in for Easy Save 2's ES2Type: the base of the game's ES2UserType_* serializers.
using System;

/// <summary>Writes and reads one user type field by field; ES2.Init registers each subclass.</summary>
public abstract class ES2Type
{
	/// <summary>The type this serializer handles.</summary>
	public Type type;

	/// <summary>Makes a serializer for the given type.</summary>
	public ES2Type(Type type)
	{
		this.type = type;
	}

	/// <summary>Writes the fields of data, in order.</summary>
	public abstract void Write(object data, ES2Writer writer);

	/// <summary>Reads the fields back in the order Write wrote them and returns a new object.</summary>
	public abstract object Read(ES2Reader reader);
}
