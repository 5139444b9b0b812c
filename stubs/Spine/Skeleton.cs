// Stand-in for Spine's Skeleton and Slot: keeps the skin, flip and colours the game sets; slots appear when looked for, as the skeleton data would hold them.
using System.Collections.Generic;

namespace Spine
{
	public class Skeleton
	{
		public float r = 1f, g = 1f, b = 1f, a = 1f;
		public bool FlipX;
		public string skinName;
		readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

		public void SetSkin(string skinName)
		{
			this.skinName = skinName;
		}

		public Slot FindSlot(string slotName)
		{
			Slot slot;
			if (!slots.TryGetValue(slotName, out slot))
			{
				slot = new Slot(slotName);
				slots[slotName] = slot;
			}
			return slot;
		}

		public void SetToSetupPose()
		{
			SetSlotsToSetupPose();
		}

		public void SetSlotsToSetupPose()
		{
			foreach (Slot slot in slots.Values)
			{
				slot.SetToSetupPose();
			}
		}
	}

	public class Slot
	{
		readonly string name;
		public float r = 1f, g = 1f, b = 1f, a = 1f;

		public Slot(string name)
		{
			this.name = name;
		}

		public void SetToSetupPose()
		{
			r = g = b = a = 1f;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
