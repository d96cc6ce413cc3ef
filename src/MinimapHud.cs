/// <summary>
/// Minimap label of a city or pad; it follows its target as UnitHUD does.
/// </summary>
public class MinimapHud : UnitHUD {
}
