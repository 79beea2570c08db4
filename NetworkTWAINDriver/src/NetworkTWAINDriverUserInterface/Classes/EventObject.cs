namespace NetworkTWAINDriverUserInterface.Classes {
    /// <summary>
    /// イベント横渡しよう
    /// </summary>
    class EventObject {

        /// <summary>
        /// 生成子
        /// </summary>
        public EventObject() {
        }
    }
}
