namespace FenbeLix {
    using Xamarin.Forms;
    
    
    public partial class FicheSpot : global::Xamarin.Forms.ContentPage {
        
        private global::Xamarin.Forms.DataTemplate CreatePhotoTemplate() {
            return new global::Xamarin.Forms.DataTemplate(() => new global::FenbeLix.Photos());
        }
        
        private global::Xamarin.Forms.DataTemplate CreateCommentTemplate() {
            return new global::Xamarin.Forms.DataTemplate(() => {
                CommentaireTemplate comment = new global::FenbeLix.CommentaireTemplate();
                comment.Padding = (global::Xamarin.Forms.Thickness)this.FindStaticResource("MainWrapperPadding");
                global::Xamarin.Forms.ViewCell cell = new global::Xamarin.Forms.ViewCell();
                cell.View = comment;
                return cell;
            });
        }
        
        private object FindStaticResource(string key) {
            object value;
            if (this.Resources != null && this.Resources.TryGetValue(key, out value)) {
                return value;
            }
            if (global::Xamarin.Forms.Application.Current != null && global::Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            throw new global::Xamarin.Forms.Xaml.XamlParseException("StaticResource not found for key " + key);
        }
    }
}
