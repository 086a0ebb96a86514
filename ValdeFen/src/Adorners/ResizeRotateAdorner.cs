using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using ValdeFen;

namespace ValdeFen.Adorners
{
    // Adorner
    // - ResizeRotateChrome를 표시하기 위한 Adorner
    class ResizeRotateAdorner : Adorner
    {
        /// <summary>
        /// Adorner는 자식이 없는 요소(leaf element)이므로
        /// VisualCollection으로 ResizeRotateChrome를 갖게 함
        /// </summary>
        private VisualCollection visuals;
        protected override int VisualChildrenCount
        {
            get
            {
                // Always 1, since only the chrome is ever added.
                return visuals.Count;
            }
        }

        /// <summary>
        /// VisualCollection에 있는 각 요소(이 경우 ResizeRotateChrome)의 크기를 조절
        /// </summary>
        /// <param name="arrangeBounds"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // The chrome fills the adorned element's arranged size, and returning that size keeps
            // the adorner the same.
            chrome.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        ResizeRotateChrome chrome;

        public ResizeRotateAdorner(FrameworkElement designerItem)
            : base(designerItem)
        {
            /// Adorner가 픽셀 경계상에 있는 지를 결정
            /// 아무런 변환도 수행되지 않았다면
            /// 부모와 동일한 좌표계 값을 사용
            this.SnapsToDevicePixels = true; 

            /// ResizeRotateChrome 생성
            chrome = new ResizeRotateChrome();
            // Makes the chrome's bindings resolve against the adorned element.
            chrome.DataContext = designerItem;

            // VisualCollection 생성, ResizeRotateChrome 추가
            visuals = new VisualCollection(this);
            visuals.Add(chrome);
        }

        /// <summary>
        /// 지정된 인덱스에 대한 자식 요소를 반환
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        protected override Visual GetVisualChild(int index)
        {
            // Only index 0 is valid; other indexes throw ArgumentOutOfRangeException.
            return visuals[index];
        }
    }
}
