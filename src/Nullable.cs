/*
 * Lets an instance be used directly as a condition, which is true whenever it is not null.
 */
using System;

public class Nullable {
	public static implicit operator Boolean(Nullable o) {
 		return o != null;
	}
}
