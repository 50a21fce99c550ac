/*
 * Contracts for a save and load system. Components can be turned into bytes and restored, objects
 * can decide whether they are saved, and callbacks run after deserialization. Children can be
 * given a parent to notify of changes, and objects can be told to stop and start. The
 * Serialization namespace adds object factories, attribute lists, object-array serializers and
 * value specialists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IChanged
{
	void Changed(object index);
}

public interface IComponentSerializer
{
	byte[] Serialize(Component component);

	void Deserialize(byte[] data, Component instance);
}

public interface IControlSerialization
{
	bool ShouldSave();
}

/// <summary>
/// Extends ShouldSave with a separate choice about saving the whole object.
/// </summary>
public interface IControlSerializationEx : IControlSerialization
{
	bool ShouldSaveWholeObject();
}

public interface IDeserialized
{
	void Deserialized();
}

public interface INeedParent
{
	void SetParent(IChanged parent, object index);
}

public interface INotifyStartStop
{
	void Stop();

	void Start();
}

public interface IYieldInstruction
{
	YieldInstruction Instruction
	{
		get;
	}
}

namespace Serialization
{
	public interface ICreateObject
	{
		object Create(Type itemType);
	}

	public interface IProvideAttributeList
	{
		bool AllowAllSimple(Type tp);

		IEnumerable<string> GetAttributeList(Type tp);
	}

	public interface ISerializeObject
	{
		object[] Serialize(object target);

		object Deserialize(object[] data, object instance);
	}

	/// <summary>
	/// Adds a check, made per type and instance, for whether this serializer applies.
	/// </summary>
	public interface ISerializeObjectEx : ISerializeObject
	{
		bool CanSerialize(Type targetType, object instance);
	}

	public interface ISpecialist
	{
		object Serialize(object value);

		object Deserialize(object value);
	}
}
