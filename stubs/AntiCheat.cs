// Stand-in for Code Stage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredInt holds the int as it is, unmasked.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	[System.Serializable]
	public struct ObscuredInt
	{
		private int value;

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt { value = value };
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.value;
		}
	}
}
