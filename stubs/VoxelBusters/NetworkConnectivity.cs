// Stand-in for VoxelBusters' NetworkConnectivity: the network is always connected.
namespace VoxelBusters.NativePlugins
{
	public class NetworkConnectivity
	{
		public bool IsConnected
		{
			get { return true; }
		}
	}
}
