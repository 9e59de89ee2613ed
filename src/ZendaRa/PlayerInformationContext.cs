/*
 * A context whose UI type the UI manager resolves from the name PlayerInformationView.
 */
namespace ZendaRa {
    public class PlayerInformationContext : BaseContext {

        public PlayerInformationContext() : base(Singleton<UIManager>.Instance.GetUIType("PlayerInformationView")) {
        }
    }
}
