// Stand-in for VoxelBusters' NPBinding: the native services the game reaches (all plain stand-ins).
using VoxelBusters.NativePlugins;

public static class NPBinding
{
	public static NotificationService NotificationService { get; } = new NotificationService();
	public static UI UI { get; } = new UI();
	public static GameServices GameServices { get; } = new GameServices();
	public static Sharing Sharing { get; } = new Sharing();
	public static NetworkConnectivity NetworkConnectivity { get; } = new NetworkConnectivity();
}
