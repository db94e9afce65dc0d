using System.Windows.Controls;
using System.Windows.Data;

namespace DM65DeskTop.UserDefineControls
{
    /// <summary>
    /// One on-screen soft key. Its DataContext is the key's MenuBindData, which gives the style and
    /// the visibility.
    /// </summary>
    public class MenuButton : Control
    {
        /// <summary>
        /// Null while the key is blank.
        /// </summary>
        public MenuButtonData buttonData;

        public MenuButton()
        {
            SetBinding(StyleProperty, new Binding("BindStyle"));
            SetBinding(VisibilityProperty, new Binding("IsVisible"));
        }

        public void OnMenuClick()
        {
            if (buttonData != null)
            {
                buttonData.Click();
            }
        }
    }
}
