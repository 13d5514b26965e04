/*
 * Runs a timed loading screen: ShowLoadingScreen steps IsLoading and LoadingText through fixed
 * status messages, invoking the registered callback after each change so a listener can redraw,
 * then polls SteamHandler.GameProcess every second until it is null or has exited.
 */
using System;
using System.Threading.Tasks;
using MxBikesLauncher.Components;

public class LoadingService
{
	public Action? _onLoadingStateChanged;

	public static bool IsNavbarClickable { get; set; } = true;

	public bool IsLoading { get; private set; }

	/// <summary>
	/// Replaces any earlier callback instead of adding one, so only the last listener registered
	/// here is notified.
	/// </summary>
	public void RegisterOnLoadingStateChanged(Action onLoadingStateChanged)
	{
		this._onLoadingStateChanged = onLoadingStateChanged;
	}

	public async Task ShowLoadingScreen(Func<Task>? onStart = null)
	{
		this.IsLoading = true;
		this.LoadingText = "Starting game...";
		this._onLoadingStateChanged?.Invoke();

		// The task from onStart is started but not awaited, so the status steps below run
		// alongside it.
		_ = onStart?.Invoke();

		await Task.Delay(1000);
		this.LoadingText = "Loading game data...";
		this._onLoadingStateChanged?.Invoke();

		await Task.Delay(3000);
		this.LoadingText = "Game started! Waiting for game close...";
		this._onLoadingStateChanged?.Invoke();

		// Poll GameProcess until MX Bikes closes
		while (SteamHandler.GameProcess is not null && !SteamHandler.GameProcess.HasExited)
			await Task.Delay(1000);

		// Reached after about four seconds even when GameProcess is null, since the poll loop then
		// exits at once.
		this.LoadingText = "Game closed.";
		this._onLoadingStateChanged?.Invoke();
		await Task.Delay(500);
		this.IsLoading = false;
		this._onLoadingStateChanged?.Invoke();
	}

	public string? LoadingText { get; private set; } = "Starting game...";
}
