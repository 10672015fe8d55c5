namespace PelbeRen.Umbraco.ZenvaLix.Settings.Catalog {
    
    
    public partial class EditDefinition {
    }
}
