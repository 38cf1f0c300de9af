/*
 * Drives the answer-sheet template designer. It loads the stored template through TemplateDal,
 * rebuilds its pages in the PaintTab, and lets the user draw typed regions. Each region's type
 * comes from the clicked toolbar item's Tag. Paired inner and outer frames are expanded into grids
 * of option graphs, and the tree view is rebuilt from tab.Paper after every change.
 * FormDesigner_Shown must load the parameter before AsyncLoad, because tab.Init and anchoring use
 * it. Exporting depends on tsBtnTempSave_Click setting templateSaved. The dialog counters numCount
 * and objCount carry the last chosen offset into the next dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Emgu.CV;
using Emgu.CV.Structure;
using Newtonsoft.Json;
using Scan.Core;
using Scan.Core.Control;
using Scan.DataAccess;
using Scan.Model;
using Scan.UI.Code;
using Scan.UI.Control;
using Scan.UI.Properties;
using Token = Scan.Model.Token;

namespace Scan.UI
{
    public partial class FormDesigner : Form
    {
        #region 变量
        /// <summary>
        /// Created in the constructor from the user token. Every template load, image upload,
        /// context upload, export and import goes through this one instance.
        /// </summary>
        private readonly TemplateDal dal;
        /// <summary>
        /// Null until FormDesigner_Shown fills it. It is then passed to tab.Init, to the settings
        /// dialog, to the anchor search as the PicLocateMinGray threshold, and uploaded with the
        /// template context.
        /// </summary>
        private Parameter parameter;

        // [字段]纸张
        private Template template = new Template();
        /// <summary>
        /// Replaced in AsyncLoad, either by the deserialized context or by the PaintTab's freshly
        /// built paper. tsBtn_Click reads it for its page-count limit, while most other code reads
        /// tab.Paper directly.
        /// </summary>
        private Paper paper = new Paper();
        // [字段]区域，都是引用类型，方便修改
        private Graph minGraph;

        //计数器保存
        private int objCount = 5; //记录客观题区域个数
        /// <summary>
        /// Starts at 6 and is overwritten with the offset chosen in FormNumber. The next
        /// number-block dialog therefore opens with the last value. objCount above works the same
        /// way for the objective and choose dialogs.
        /// </summary>
        private int numCount = 6; //记录区域个数
        /// <summary>
        /// Added on every side of a text-locate, rotation-tag or AB region to form its outer search
        /// frame. A 50x20 box at (300,400) becomes a 250x220 frame at (200,300).
        /// </summary>
        private readonly int inflateSize = 100; //定位图片定位点偏移量
        /// <summary>
        /// Whether the last 保存模板 passed its checks and its upload.
        /// </summary>
        private bool templateSaved;

        /// <summary>
        /// Kept for the data access object, the new-template dialog, and the SubjectId used by
        /// export and import.
        /// </summary>
        private readonly Token currentUser;
        #endregion

        /// <summary>
        /// Only builds the data access object and the controls. No template data is read until the
        /// form is shown.
        /// </summary>
        public FormDesigner(Token user)
        {
            currentUser = user;
            dal = new TemplateDal(currentUser);
            InitializeComponent();
        }

        #region 异步加载
        /// <summary>
        /// 异步加载
        /// </summary>
        private void AsyncLoad()
        {
            // Replaces the whole template object with the stored one, overwriting whatever the
            // form held before.
            template = dal.GetModel(); // 此步骤较耗时，需异步
            // Without any stored image there is nothing to show, so the tab, the paper and the
            // tree keep their previous state.
            if (string.IsNullOrEmpty(template.Image)) return;
            // The Image field holds one Base64 picture per page, joined by ';'. "p1;p2" yields two
            // bitmaps, in page order.
            var strs = template.Image.Split(';');
            var bitmaps = new Bitmap[strs.Length];
            for (var i = 0; i < strs.Length; i++)
            {
                bitmaps[i] = ImageTool.Base64StringToImage(strs[i]);
            }
            // A non-empty Context is a saved Paper in JSON, so the drawn definitions are restored
            // together with the images.
            if (template.Context.Length > 0)
            {
                paper = JsonConvert.DeserializeObject<Paper>(template.Context);
                // Needs parameter to be loaded already, which FormDesigner_Shown does before
                // calling this.
                tab.Init(paper, parameter, bitmaps);
                // When no page ends up selected, this returns before LoadTree, so the tree is not
                // refreshed.
                if (tab.SelectedPaintBox == null) return;
                // Reapplies the selected page's correction, so the restored page is shown
                // corrected, as it was when saved.
                tab.SelectedPaintBox.Correct();
            }
            else
            {
                // A template with images but no context gets empty pages built from its page count
                // and size. The tab's new paper then becomes the form's paper.
                tab.Init(template.Count, template.Size, bitmaps);
                paper = tab.Paper;
            }
            LoadTree();
        }
        #endregion

        #region 菜单栏
        #region 区域操作
        /// <summary>
        /// 左侧菜单按钮
        /// </summary>
        private void tsBtn_Click(object sender, EventArgs e)
        {
            // Every drawing-mode button is ignored while no page is selected.
            if (tab.SelectedPaintBox == null) return;
            // The item's Tag string becomes the type of the next region drawn. Items with a
            // missing or empty Tag, such as 选择图形, set an empty type, which means plain selection.
            var type = ((ToolStripItem)sender).Tag == null ? "" : ((ToolStripItem)sender).Tag.ToString();
            tab.SelectedPaintBox.GraphType = type;

            //旋转校验只支持单张答题卡
            if (type == "TagImage")
            {
                // When paper.Length exceeds 2, the rotation-check type is refused. GraphType is
                // cleared so no region of that type can be drawn.
                if (paper.Length > 2)
                {
                    MessageBox.Show("旋转校验只支持单张答题卡", "提示", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    tab.SelectedPaintBox.GraphType = string.Empty;
                    return;
                }

                // A page holds at most one rotation-check tag, so a second one is refused the same
                // way.
                if (tab.SelectedPage.TagImage != null)
                {
                    MessageBox.Show("已存在旋转校验标识", "提示", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    tab.SelectedPaintBox.GraphType = string.Empty;
                    return;
                }
            }

            //定位元素最多三个
            if (type == "LocationImage" || type == "LocationPoint")
            {
                // Location is a fixed set of slots. When none of them is null, every slot is taken
                // and another location element is refused.
                if (tab.SelectedPage.Location.Count(x => x == null) == 0)
                {
                    MessageBox.Show(@"定位元素最多三个，且已存在三个", @"提示", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    tab.SelectedPaintBox.GraphType = string.Empty;
                    return;
                }
            }
        }
        #endregion

        #region 图像处理
        /// <summary>
        /// 放大图像
        /// </summary>
        private void tsBtnZoomIn_Click(object sender, EventArgs e)
        {
            // The zoom handlers only forward to the selected page's paint box and do nothing
            // without one.
            if (tab.SelectedPaintBox == null) return;
            tab.SelectedPaintBox.ZoomIn();
        }

        /// <summary>
        /// 缩小图像
        /// </summary>
        private void tsBtnZoomOut_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null) return;
            tab.SelectedPaintBox.ZoomOut();
        }

        /// <summary>
        /// 处理图像初始大小
        /// </summary>
        private void tsBtnSize_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null) return;
            tab.SelectedPaintBox.InitSize();
        }

        /// <summary>
        /// 载入图片
        /// </summary>
        private void tsBtnLoadImage_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null) return;
            // The user confirms first, because the page image is replaced both on screen and in
            // storage.
            if (MessageBox.Show("是否更换此页试卷？", "询问", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            var openFileDialog = new OpenFileDialog
            {
                Multiselect = false,
                Filter = @"所有类型|*.jpeg;*.jpg;*.png;*.tif;*.tiff|" +
                         @"JPEG Image|*.jpeg;*.jpg;|PNG Image|*.png|TIF Image|*.tif;*.tiff"
            };
            if (openFileDialog.ShowDialog() != DialogResult.OK) return;
            // Checked again after the modal file dialog closes, because the selected page is read
            // only at this point.
            if (tab.SelectedPaintBox == null) return;
            // The file is loaded as an 8-bit grayscale image, which the paint box shows and
            // anchors against.
            tab.SelectedPaintBox.LoadImage(new Image<Gray, byte>(openFileDialog.FileName));
            // The page size follows the new image, so saved coordinates and size describe the same
            // picture.
            tab.SelectedPage.Size = tab.SelectedPaintBox.OriginalImage.Size;
            var index = tab.SelectedIndex;

            // The file is opened a second time as a Bitmap to upload it under the captured page
            // index. The using block releases the file handle after encoding.
            using (var img = new Bitmap(openFileDialog.FileName))
            {
                var base64 = ImageTool.ImgToBase64String(img);
                dal.SaveImg(index, base64);
            }
        }

        /// <summary>
        /// 模板参数设置
        /// </summary>
        private void tsBtnParameter_Click(object sender, EventArgs e)
        {
            // The dialog receives the same parameter object that is later used for anchoring and
            // for upload.
            var formSetting = new FormParamterSettings(parameter);
            formSetting.ShowDialog();
        }
        #endregion

        #region 校正
        /// <summary>
        /// 图形校正线确认
        /// </summary>
        private void tsBtnLineOK_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null) return;
            // Applies the page's correction and then rebuilds the tree, whose 图像校正 node comes from
            // page.Correct.
            tab.SelectedPaintBox.Correct();
            LoadTree();
        }
        #endregion

        #region 定位
        /// <summary>
        /// 定位模块确定按钮
        /// </summary>


        private void tsBtnOK_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null) return;
            var locationPointLength = tab.SelectedPaintBox.Graphs.GetGraphsByType("LocationPoint").Length;

            var locationImageLength =
                tab.SelectedPaintBox.Graphs.GetGraphsByType("LocationImage").Length;
            // Location points and text locates together must number either 0 or 3. For example, 2
            // points and 0 images shows the warning and stops. With 0 of both, no anchor search
            // runs and ret stays false.
            if (locationPointLength + locationImageLength != 3 &&
                locationPointLength + locationImageLength > 0)
            {
                MessageBox.Show(Resources.LocationLength, "提示", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return;
            }

            // Points are copied first and text locates after them, so the anchor routines see the
            // three elements in that fixed order.
            var graphs = new Graph[3];

            var points =
                tab.SelectedPaintBox.Graphs.GetGraphsByType("LocationPoint");
            var images = tab.SelectedPaintBox.Graphs.GetGraphsByType("LocationImage");
            var abMs =
                            tab.SelectedPaintBox.Graphs.GetGraphsByType("ABM");

            var tags =
                tab.SelectedPaintBox.Graphs.GetGraphsByType("TagImage");
            points.CopyTo(graphs, 0);
            images.CopyTo(graphs, points.Length);

            var ret = false;

            // Both searches can run on the same array. With 1 point and 2 images, the shape search
            // runs and then the image search, and ret keeps only the second result.
            if (locationPointLength > 0)
                ret = ImageProcessing.FindShapeAnchor(tab.SelectedPaintBox.OriginalImage, graphs,
                                100f); //已经包含了定位异常的处理

            if (locationImageLength > 0)
                ret = ImageProcessing.FindImageAnchor(tab.SelectedPaintBox.OriginalImage, graphs,
                    parameter.PicLocateMinGray);
            // The AB and rotation-tag regions are searched with the same grey threshold. Their
            // results do not affect ret.
            if (abMs != null)
            {
                ImageProcessing.FindImageAnchor(tab.SelectedPaintBox.OriginalImage, abMs,
                    parameter.PicLocateMinGray);
            }

            if (tags != null)
            {
                ImageProcessing.FindImageAnchor(tab.SelectedPaintBox.OriginalImage, tags,
                    parameter.PicLocateMinGray);
            }

            // On a failed or skipped location search there is no repaint and no tree rebuild,
            // although the AB and tag searches above have already run. tsBtnTempSave_Click calls
            // this for every page.
            if (!ret) return;
            tab.SelectedPaintBox.Invalidate();
            LoadTree();
        }
        #endregion
        #endregion

        #region 事件的快捷菜单
        /// <summary>
        /// 鼠标有效右键双击事件
        /// </summary>
        private void tab_MouseValidDoubleClick(object sender, MouseEventArgs e)
        {
            // The PaintTab passes the double-clicked graphs as the sender, and only the first one
            // decides which frame pair is expanded.
            var graphs = (Graph[])sender;
            var graph = graphs[0];

            #region 考号外框
            if (graph.Type == "NumberOut")
            {
                var ins = tab.SelectedPaintBox.Graphs.GetGraphsByType("NumberIn");
                // The first NumberIn on the page becomes the cell template. Without one, the
                // minGraph kept from an earlier expansion is reused, and the expansion stops only
                // when none was ever set.
                if (ins.Length > 0) minGraph = ins[0]; //获取内框
                else
                {
                    if (minGraph == null)
                    {
                        MessageBox.Show(Resources.NotMacthInside, "提示",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                // Counts existing number blocks by the text before '-' in each Number graph's
                // property. Properties "1-0", "1-1" and "2-0" give 2.
                var count =
                    tab.SelectedPaintBox.Graphs.GetGraphsByType("Number")
                        .GroupBy(x => x.Property.ToString().Split('-')[0])
                        .ToArray()
                        .Length; //记录外框个数			
                var formSetting = FormNumber.Instance(count, numCount);
                if (formSetting.ShowDialog() != DialogResult.OK) return;
                // Remembered, so the next number dialog opens with this offset.
                numCount = formSetting.Offset;
                // Both template frames are removed, because the grid of Number cells built below
                // replaces them.
                tab.SelectedPaintBox.Graphs.Remove(minGraph);
                tab.SelectedPaintBox.Graphs.Remove(graph);

                // The page's code length is taken from the dialog offset, the same value that sets
                // the grid's second dimension.
                tab.SelectedPage.CodeLength = formSetting.Offset;
                CreateItem("Number", formSetting, graph.RectangleF, minGraph.RectangleF);
                tab.SelectedPaintBox.Invalidate();
                LoadTree();
			}
			#endregion

			#region 客观题外框
			if (graph.Type == "ObjectOut")
            {
                var ins = tab.SelectedPaintBox.Graphs.GetGraphsByType("ObjectIn");
                if (ins.Length > 0) minGraph = ins[0]; //获取内框
                else
                {
                    if (minGraph == null)
                    {
                        MessageBox.Show(Resources.NotMacthInside, "提示",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                        return;
                    }
                }

                // The first character of the selected tab's name selects which card's questions
                // are counted. The highest existing question number, or 0 when there are none,
                // seeds the dialog.
                var allObjQuestions = tab.Paper.AllObjectiveQuestion(tab.SelectedTab.Name.Substring(0, 1));
                //已存在的客观题的序号，考虑到手工删除的情况
                var itemIndex = allObjQuestions.Count > 0 ? allObjQuestions.Keys.Max() : 0;
                var chooseQuestion = tab.Paper.AllChooseQuestion(tab.SelectedTab.Name.Substring(0, 1));
                var formSetting = FormObjective.Instance(itemIndex, objCount, chooseQuestion);
                if (formSetting.ShowDialog() != DialogResult.OK) return;

                // Remembered, so the next objective dialog opens with this offset.
                objCount = formSetting.Offset;
                tab.SelectedPaintBox.Graphs.Remove(minGraph);
                tab.SelectedPaintBox.Graphs.Remove(graph);

                // The chooseIndex picked in the dialog is stamped on every new option, linking the
                // question to a choose question; 0 means no link.
                CreateItem("Object", formSetting, graph.RectangleF, minGraph.RectangleF, formSetting.ChooseIndex);
                tab.SelectedPaintBox.Invalidate();
                LoadTree();
            }
            #endregion

            #region 选做题外框
            if (graph.Type == "ChooseOut")
            {
                var ins = tab.SelectedPaintBox.Graphs.GetGraphsByType("ChooseIn");
                if (ins.Length > 0) minGraph = ins[0]; //获取内框
                else
                {
                    if (minGraph == null)
                    {
                        MessageBox.Show(Resources.NotMacthInside, "提示",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                // The number of existing choose questions on this card is passed to the dialog as
                // its starting count.
                var count = tab.Paper.AllChooseQuestion(tab.SelectedTab.Name.Substring(0, 1)).Count;

                var editForm = FormChoose.Instance(count, 1, null);
                if (editForm.ShowDialog() != DialogResult.OK) return;
                // The choose dialog's offset also overwrites objCount, so the next objective
                // dialog starts from it.
                objCount = editForm.Offset;
                tab.SelectedPaintBox.Graphs.Remove(minGraph);
                tab.SelectedPaintBox.Graphs.Remove(graph);

                // Increments the page's choose count by one for each new choose block.
                tab.SelectedPage.ChooseLength++;
                // CreateItem2 numbers the cells from the dialog's ItemIndex instead of from zero.
                CreateItem2("Choose", editForm.ItemIndex, editForm, graph.RectangleF, minGraph.RectangleF);
                tab.SelectedPaintBox.Invalidate();
                LoadTree();
            }
            #endregion

            #region 账号手写外框
            if (graph.Type == "NumocrOut")
            {
                Graph[] ins = tab.SelectedPaintBox.Graphs.GetGraphsByType("NumocrIn");
                if (ins.Length > 0) minGraph = ins[0]; //获取内框
                else
                {
                    if (minGraph == null)
                    {
                        MessageBox.Show(Resources.NotMacthInside, "提示", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                        return;
                    }
                }

                // The handwritten-number dialog takes no counters, and its settings alone drive
                // the grid built from the frames.
                var formSetting = FormNumocr.Instance();
                if (formSetting.ShowDialog() != DialogResult.OK) return;
                tab.SelectedPaintBox.Graphs.Remove(minGraph);
                tab.SelectedPaintBox.Graphs.Remove(graph);

                CreateItem("Numocr", formSetting, graph.RectangleF, minGraph.RectangleF);
                tab.SelectedPaintBox.Invalidate();
                LoadTree();
            }
            #endregion
        }

        /// <summary>
        /// 根据设置信息绘制图元
        /// </summary>
        /// <param name="type">图元类型</param>
        /// <param name="set">设置</param>
        /// <param name="max">所处最大的矩形</param>
        /// <param name="min">所处最小的矩形</param>
        /// <param name="chooseIndex">选做题序号</param>
        private void CreateItem(string type, ISettings set, RectangleF max, RectangleF min, int chooseIndex = 0)
        {
            // Horizontal layouts put Length cells in each row and use Offset as the other
            // dimension; vertical layouts swap them.
            var xcount = set.IsHorizontal ? set.Length : set.Offset; //横向数量
            var ycount = set.IsHorizontal ? set.Offset : set.Length; //纵向数量
            // Gap between cells, so that the outer frame is filled edge to edge. An outer width of
            // 500 with 5 cells 20 wide gives (500-100)/4 = 100, placing cells at X, X+120, and so
            // on, up to X+480.
            var xoffset = (max.Width - min.Width * xcount) / (xcount - 1);
            var yoffset = (max.Height - min.Height * ycount) / (ycount - 1);
            var x = max.X;
            var y = max.Y;
            // One row (or column) per question index from StartIndex to EndIndex inclusive. The
            // count along the other axis comes from xcount or ycount.
            for (var index = set.StartIndex; index <= set.EndIndex; index++)
            {
                for (var i = 0; i < (set.IsHorizontal ? xcount : ycount); i++)
                {
                    var graph = tab.SelectedPaintBox.GraphTypes.CreateInstance(type);
                    // Objective cells get letter keys and all others numeric keys, so the fourth
                    // objective cell is "D" and the fourth number cell is "3".
                    var key = CreateKey(type, i);
                    graph.RectangleF = new RectangleF(x, y, min.Width, min.Height);
                    graph.Text = key;
                    // Every cell in a row carries the row's question index. Its key is both its
                    // label and its value.
                    graph.Property.Index = index;
                    graph.Property.Value = key;
                    // 0 marks a single-choice group and 1 a multiple-choice group.
                    graph.Property.SingleOrMulti = set.IsSingle ? 0 : 1;
                    graph.Property.ChooseIndex = chooseIndex;
                    tab.SelectedPaintBox.Graphs.Add(graph);
                    if (set.IsHorizontal)
                        x += xoffset + min.Width;
                    else
                        y += yoffset + min.Height;
                }

                // After a row, horizontal layouts move down one cell pitch and return to the left
                // edge. Vertical layouts move right and return to the top.
                if (set.IsHorizontal)
                {
                    y += yoffset + min.Height;
                    x = max.X;
                }
                else
                {
                    x += xoffset + min.Width;
                    y = max.Y;
                }
            }
        }
        /// <summary>
        /// 是根据设置信息绘制图元
        /// </summary>
        /// <param name="type">图元类型</param>
        /// <param name="set">设置</param>
        /// <param name="max">所处最大的矩形</param>
        /// <param name="min">所处最小的矩形</param>
        private void CreateItem2(string type, int itemIndex, ISettings set, RectangleF max, RectangleF min)
        {
            // Uses the same spacing rule as CreateItem. It differs in three ways: the inner loop
            // always runs set.Length times, keys start at itemIndex, and no choose link is set.
            var xcount = set.IsHorizontal ? set.Length : set.Offset; //横向数量
            var ycount = set.IsHorizontal ? set.Offset : set.Length; //纵向数量
            var xoffset = (max.Width - min.Width * xcount) / (xcount - 1);
            var yoffset = (max.Height - min.Height * ycount) / (ycount - 1);
            var x = max.X;
            var y = max.Y;
            for (var index = set.StartIndex; index <= set.EndIndex; index++)
            {
                for (var i = 0; i < set.Length; i++)
                {
                    var graph = tab.SelectedPaintBox.GraphTypes.CreateInstance(type);

                    // Keys are shifted by itemIndex, so with itemIndex 3 and Length 2 the cells
                    // are "3" and "4".
                    var key = CreateKey(type, i + itemIndex);
                    graph.RectangleF = new RectangleF(x, y, min.Width, min.Height);
                    graph.Text = key;
                    graph.Property.Index = index;
                    graph.Property.Value = key;
                    graph.Property.SingleOrMulti = set.IsSingle ? 0 : 1;

                    tab.SelectedPaintBox.Graphs.Add(graph);
                    if (set.IsHorizontal)
                        x += xoffset + min.Width;
                    else
                        y += yoffset + min.Height;
                }

                if (set.IsHorizontal)
                {
                    y += yoffset + min.Height;
                    x = max.X;
                }
                else
                {
                    x += xoffset + min.Width;
                    y = max.Y;
                }
            }
        }

        /// <summary>
        /// 创建key
        /// </summary>
        /// <param name="type">图元类型</param>
        /// <param name="index">索引</param>
        private static string CreateKey(string type, int index)
        {
            // Adds the index to the code of 'A' and decodes that one ASCII byte, so index 0 gives
            // "A" and index 2 gives "C".
            if (type == "Object")
                return new ASCIIEncoding().GetString(new[] { (byte)('A' + index) });
            // Non-objective keys are the plain decimal index.
            return (index).ToString();
        }
        #endregion

        #region 菜单栏中的Touchstone
        #region 上传模板模块
        /// <summary>
        /// 临时保存模版
        /// </summary>
        private void tsBtnTempSave_Click(object sender, EventArgs e)
        {
            // Cleared first, so any check or upload failure below leaves it false for
            // tsBtnExport_Click.
            templateSaved = false;
            // Each choose question on card A must be linked, through ChooseIndex, to at least one
            // subjective or objective question. The message names the question by its key and its
            // option keys.
            foreach (var choose in tab.Paper.AllChooseQuestion("A")) //选做题必须包含主观题
            {
                var length =
                    tab.Paper.AllSubjectQuestion("A").Count(x => x.Value.ChooseIndex == choose.Value.Index);
                length +=
                    tab.Paper.AllObjectiveQuestion("A").Count(x => x.Value.ChooseIndex == choose.Value.Index);
                var key = choose.Key + "-" + string.Join(",", choose.Value.Rect.Keys.ToArray());
                if (length < 1)
                {
                    MessageBox.Show("选做题未关联主观题区域，题目：" + key + "！", "提示", MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return;
                }
            }

            // Checks pages by selecting each one in turn, so after a full pass the last page stays
            // selected.
            for (var i = 0; i < tab.TabPages.Count; i++)
            {
                tab.SelectedIndex = i;
                // A page holding objective or choose cells must have an effective set of location
                // elements.
                if (tab.SelectedPage.Graphs.Count(x => x.Value.Type == "Object" || x.Value.Type == "Choose") >
                    0 && !tab.SelectedPage.LocationEffective)
                {
                    MessageBox.Show("此页存在主观题或选做题请添加定位元素！", "提示", MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return;
                }
                if (tab.SelectedPage.LocationEffective)
                {
                    // Each text-locate element must still have its outer search frame on the page,
                    // looked up by ParentKey.
                    foreach (var x in tab.SelectedPage.Location.Where(x => x.ParentKey != null))
                    {
                        if (!tab.SelectedPage.Graphs.ContainsKey(x.ParentKey))
                        {
                            MessageBox.Show("在第" + (i + 1) + "页,文字定位" + x.Property.Index + ",未找到识别外框", "提示",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);

                            return;
                        }
                    }
                }
                // Records the current image size on the page before its anchors are searched
                // again.
                tab.SelectedPage.Size = tab.SelectedPaintBox.OriginalImage.Size;
                // Reruns the location search on this page, so the saved anchors match the current
                // image.
                tsBtnOK_Click(sender, e);
            }

            // Serialized only after every page passed and was anchored. The counts below cover
            // card A only.
            var context = JsonConvert.SerializeObject(tab.Paper);
            var objectiveCount = tab.Paper.AllObjectiveQuestion("A").Count;
            var subjectiveCount = tab.Paper.AllSubjectQuestion("A").Count;
            // The upload runs inside the loading control. A faulted task returns without a message
            // and leaves templateSaved false.
            var control =
                new LoadingControl(
                    new Action(() => { dal.UpdateContext(context, parameter, objectiveCount, subjectiveCount); }));
            control.Run("正在上传模板，请稍后... ...");
            if (control.AsynResult.IsFaulted)
            {
                return;
            }
            templateSaved = true;
            MessageBox.Show("模板保存完成", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        #endregion

        #region 修改删除模板定义
        /// <summary>
        /// 镂空区删除事件
        /// </summary>
        private void tab_GraphDeleted(object sender, EventArgs e)
        {
            // Location elements after a deleted one move down by one. A point is renamed itself; a
            // text locate's name lives on its outer frame, reached through ParentKey. Deleting
            // index 0 of 0, 1 and 2 leaves 0 and 1.
            foreach (var graph in ((Graph[])sender).Where(x => x.Type == "LocationImage" || x.Type == "LocationPoint"))
            {
                foreach (var loc in tab.SelectedPage.Location.Where(x => x != null && x.Property.Index > graph.Property.Index))
                {
                    loc.Property.Index--;
                    if (loc.Type == "LocationPoint")
                        loc.Property.Name = "定位点" + loc.Property.Index;
                    else
                        tab.SelectedPage.Graphs[loc.ParentKey].Property.Name = "定位点" + loc.Property.Index;
                }
            }
            //刷新列表
            LoadTree();
        }

        /// <summary>
        /// 定义树形列表
        /// </summary>
        private void LoadTree()
        {
            // With no pages the existing nodes stay untouched. Otherwise the whole tree is cleared
            // and rebuilt from tab.Paper.
            if (tab.Paper.Pages.Count <= 0) return;
            tree.Nodes.Clear();
            foreach (var page in tab.Paper.Pages.Values)
            {
                // Page nodes are level 0, group nodes level 1 and definitions level 2. The edit
                // and delete handlers rely on these levels, on the group texts, and on the page
                // name being a key into Pages.
                var node = new TreeNode(page.Name);
                //图像矫正节点
                if (page.Correct.Length > 0)
                {
                    // Only the first correction and the first check entry are shown.
                    var correctNode = new TreeNode(@"图像校正") { Tag = page.Correct[0] };
                    node.Nodes.Add(correctNode);
                }

                if (page.Check.Length > 0)
                {
                    var checkNode = new TreeNode(@"正反校对") { Tag = page.Check[0] };
                    node.Nodes.Add(checkNode);
                }
                //定位元素节点
                if (page.Location[0] != null)
                {
                    var locationNode = new TreeNode("定位元素");
                    //查询所有的有效定位元素，并且根据定位元素顺序绘制
                    var tempLocation =
                        from loctionOne in page.Location
                        where loctionOne != null
                        orderby loctionOne.Property.Index
                        select new TreeNode("定位点-" + loctionOne.Property.Index) { Tag = loctionOne };
                    foreach (var one in tempLocation)
                    {
                        locationNode.Nodes.Add(one);
                    }
                    node.Nodes.Add(locationNode);
                }
                //缺考节点
                if (page.Loss != null)
                {
                    var lossNode = new TreeNode("缺考标记") { Tag = page.Loss };
                    node.Nodes.Add(lossNode);
                }
                // The AB slots are shown separately: slot 0 as the A card and slot 1 as the B
                // card.
                if (page.AB[0] != null)
                {
                    var aNode = new TreeNode("A卡标示") { Tag = page.AB[0] };
                    node.Nodes.Add(aNode);
                }
                if (page.AB[1] != null)
                {
                    var bNode = new TreeNode("B卡标示") { Tag = page.AB[1] };
                    node.Nodes.Add(bNode);
                }
                //主科涂考号节点
                if (page.Code.Length > 0)
                {
                    // Tagged with the whole code array, not a single cell.
                    var codeNode = new TreeNode("考号-填涂区") { Tag = page.Code };
                    node.Nodes.Add(codeNode);
                }

                //条码节点
                if (page.CodeImage != null)
                {
                    var barCodeNode = new TreeNode("考号-条形码") { Tag = page.CodeImage };
                    node.Nodes.Add(barCodeNode);
                }

                //客观题节点
                var objQuestions = page.ObjectQuestion();
                // Labels show 单选 when DanDuoXuan is 0 and 多选 otherwise, followed by the question
                // index. Each node's Tag is the Question object used by edit and delete.
                if (objQuestions.Count > 0)
                {
                    var objNode = new TreeNode("客观题");
                    var questionNodes = from question in objQuestions.Values
                                        select
                                            new TreeNode("客观题-" + (question.DanDuoXuan == 0 ? "单选" : "多选") + "-" + question.Index)
                                            {
                                                Tag = question
                                            };
                    foreach (var one in questionNodes)
                    {
                        objNode.Nodes.Add(one);
                    }
                    node.Nodes.Add(objNode);
                }
                //主观题节点
                var subQuestions = page.SubjectQuestion();
                // A '*' instead of '-' marks a subjective question linked to a choose question.
                if (subQuestions.Count > 0)
                {
                    var subNode = new TreeNode("主观题");
                    var questionNodes = from question in subQuestions.Values
                                        select
                                            new TreeNode("主观题" + (question.ChooseIndex > 0 ? "*" : "-") +
                                                          question.Name)
                                            {
                                                Tag = question
                                            };
                    foreach (var one in questionNodes)
                    {
                        subNode.Nodes.Add(one);
                    }
                    node.Nodes.Add(subNode);
                }

                //选做题节点
                var chooseQuestions = page.ChooseQuestion();
                if (chooseQuestions.Count > 0)
                {
                    var chooseNode = new TreeNode("选做题");
                    var questionNodes = from question in chooseQuestions.Values
                                        select new TreeNode("选做题-" + question.Index) { Tag = question };
                    foreach (var one in questionNodes)
                    {
                        chooseNode.Nodes.Add(one);
                    }
                    node.Nodes.Add(chooseNode);
                }

                tree.Nodes.Add(node);
            }
            tree.ExpandAll();   //展开树形
        }

        /// <summary>
        /// 鼠标绘制完毕后事件，如果是主观题或者客观题则弹出对话框进行设置，否则直接生成模板定义
        /// </summary>
        private void tab_MouseDrawed(object sender, MouseEventArgs e)
        {
            //区域类型
            var graph = (Graph)sender;

            #region 主观题
            // A subjective region opens its settings dialog right away. Cancelling removes the
            // region just drawn.
            if (graph.Type == "Subject")
            {
                var code = tab.SelectedTab.Name.Substring(0, 1);
                var allSubQuestions = tab.Paper.AllSubjectQuestion(code);
                var allChooseQuestion = tab.Paper.AllChooseQuestion(code);
                var formPaper = FormSubjective.Instance(graph, allSubQuestions, allChooseQuestion, tab.SelectedIndex);
                if (formPaper.ShowDialog() != DialogResult.OK)
                {
                    tab.SelectedPaintBox.Graphs.Remove(graph);
                    return;
                }
                LoadTree();
            }
            #endregion

            #region 文字定位
            if (graph.Type == "LocationImage")
            {
                var pointLength = tab.SelectedPaintBox.Graphs.GetGraphsByType("LocationPoint").Length;
                var imageLength = tab.SelectedPaintBox.Graphs.GetGraphsByType("LocationImage").Length;
                // More than three location points and text locates together undoes the new region.
                if ((pointLength + imageLength) > 3)
                {
                    tab.SelectedPaintBox.Graphs.Remove(graph);
                    MessageBox.Show(Resources.LocationLength, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // The outer search frame is the drawn box inflated by inflateSize, linked through
                // ParentKey so deletion and renaming can find it.
                var rect = graph.Rectangle;
                rect.Inflate(inflateSize, inflateSize);
                var g = tab.SelectedPaintBox.GraphTypes.CreateInstance("LocationImageOut");
                g.RectangleF = rect;
                graph.ParentKey = g.Name;
                // Index is the number of location points and text locates now on the page. The
                // display name is stored on the outer frame.
                graph.Property.Index = pointLength + imageLength;
                g.Property.Name = "定位点" + graph.Property.Index;
                tab.SelectedPaintBox.Graphs.Add(g);
                LoadTree();
            }

            // The rotation tag and the AB mark get the same kind of inflated outer frame; only the
            // tag's frame is given a name.
            if (graph.Type == "TagImage")
            {
                var rect = graph.Rectangle;
                rect.Inflate(inflateSize, inflateSize);
                var g = tab.SelectedPaintBox.GraphTypes.CreateInstance("TagImageOut");
                g.RectangleF = rect;
                graph.ParentKey = g.Name;
                g.Property.Name = "旋转校验";
                tab.SelectedPaintBox.Graphs.Add(g);
                LoadTree();
            }

            if (graph.Type == "ABM")
            {
                var rect = graph.Rectangle;
                rect.Inflate(inflateSize, inflateSize);
                var g = tab.SelectedPaintBox.GraphTypes.CreateInstance("ABMOut");
                g.RectangleF = rect;
                graph.ParentKey = g.Name;
                tab.SelectedPaintBox.Graphs.Add(g);
                LoadTree();
            }

            if (graph.Type == "NumberImage")
            {
                graph.Property.Name = "条码";
            }
            #endregion

            #region 几个定义类型且不现实列表的直接绘制定义

            //缺考类型
            if (graph.Type == "Loss")
            {
                LoadTree();
                return;
            }

            //定位元素 直接绘制模板定义
            if (graph.Type == "LocationPoint")
            {
                // Location points obey the same limit of three as text locates. Their index is the
                // number of filled Location slots.
                var pointLength = tab.SelectedPaintBox.Graphs.GetGraphsByType("LocationPoint").Length;
                var imageLength = tab.SelectedPaintBox.Graphs.GetGraphsByType("LocationImage").Length;
                if ((pointLength + imageLength) > 3)
                {
                    MessageBox.Show(Resources.LocationLength, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tab.SelectedPaintBox.Graphs.Remove(graph);
                    return;
                }
                graph.Property.Index = tab.SelectedPage.Location.Count(x => x != null);
                graph.Property.Name = "定位点" + graph.Property.Index;
            }
            #endregion
        }
        #endregion
        #endregion

        #region 快捷方式
        /// <summary>
        /// 点击键盘时间--用于区域定位点的微调
        /// </summary>
        private void FormDesigner_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so key presses reach this handler first and are
            // passed to the paint box for fine adjustment.
            if (tab.SelectedPaintBox == null) return;
            tab.SelectedPaintBox.KeyAdjusting(e);
        }
        #endregion

        #region 模板树形列表消息处理
        /// <summary>
        /// 树形列表中按钮的点击信息响应--
        /// </summary>
        private void tree_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking each tree key press as handled stops the tree from processing it further.
            e.Handled = true;
        }
        /// <summary>
        /// 修改定义事件
        /// </summary>
        private void tsBtnEdit_Click(object sender, EventArgs e)
        {
            var node = tree.SelectedNode;
            if (node == null) return;
            // Only level-2 definition nodes can be edited; page and group nodes are ignored.
            if (node.Level != 2) return;

            // The group texts must match the ones LoadTree writes, or no branch here is taken.
            if (node.Parent.Text == "客观题" || node.Parent.Text == "主观题" || node.Parent.Text == "选做题")
            {
                var question = (Question)node.Tag;

                //客观题修改
                if (node.Parent.Text == "客观题")
                {
                    // Choose questions are looked up by the selected tab's card letter, not by the
                    // node's page.
                    FormObjectiveEdit.Instance(question, tab.Paper.AllChooseQuestion(tab.SelectedTab.Name.Substring(0, 1))).ShowDialog();
                }

                //主观题修改
                if (node.Parent.Text == "主观题")
                {
                    var code = tab.SelectedTab.Name.Substring(0, 1);
                    var allSubQuestions = tab.Paper.AllSubjectQuestion(code);
                    var allChooseQuestion = tab.Paper.AllChooseQuestion(code);
                    FormSubjectiveEdit.Instance(question, allSubQuestions, allChooseQuestion).ShowDialog();
                    LoadTree();
                }
                //选做题修改
                if (node.Parent.Text == "选做题")
                {
                    MessageBox.Show(@"选做题不支持修改操作", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                tab.SelectedPaintBox.Invalidate();
                LoadTree();
            }
        }

        /// <summary>
        /// 删除定义事件
        /// </summary>
        private void tsBtnDelete_Click(object sender, EventArgs e)
        {
            var node = tree.SelectedNode;
            if (node == null) return;
            if (node.Level != 2) return;

            // The card letter is the first character of the page node's name, and the full name is
            // the key into Pages.
            var code = node.Parent.Parent.Text.Substring(0, 1);
            var name = node.Parent.Text;
            if (name == "客观题")
            {
                // Removes every option cell of the question from its page.
                foreach (var graph in ((Question)node.Tag).Rect.Values)
                {
                    tab.Paper.Pages[node.Parent.Parent.Text].Graphs.Remove(graph);
                }
            }
            else if (name == "选做题")
            {
                var question = (Question)node.Tag;
                foreach (var graph in question.Rect.Values)
                {
                    tab.Paper.Pages[node.Parent.Parent.Text].Graphs.Remove(graph);
                }
                // Deleting a choose question updates every page of the same card. Links to it are
                // reset to 0, links to higher choose numbers move down by one, and later choose
                // questions are renumbered. Deleting choose 2 of 3 turns links to 2 into 0, links
                // to 3 into 2, and choose 3 into 2.
                foreach (var p in tab.Paper.Pages.Values.Where(x => x.Name.StartsWith(code)))
                {
                    foreach (var g in from x in p.Graphs.Values
                        where x.Property.ChooseIndex == question.Index
                        select x)
                    {
                        g.Property.ChooseIndex = 0;
                    }
                    foreach (var g in from x in p.Graphs.Values
                        where x.Property.ChooseIndex > question.Index
                        select x)
                    {
                        g.Property.ChooseIndex--;
                    }

                    foreach (var q in from x in p.Graphs.Values
                        where x.Type == "Choose" && (x.Property.Index > question.Index)
                        select x)
                    {
                        q.Property.Index--;
                    }
                }
            }
            else if (name == "主观题")
            {
                var question = (Question)node.Tag;
                foreach (var graph in question.Rect.Values)
                {
                    tab.Paper.Pages[node.Parent.Parent.Text].Graphs.Remove(graph);
                }
            }
            else if (name == "定位元素")
            {
                var graph = (Graph)node.Tag;
                var index = graph.Property.Index;
                // The outer search frame of a text locate is removed together with the element
                // itself.
                if (graph.ParentKey != null)
                    tab.Paper.Pages[node.Parent.Parent.Text].Graphs.Remove(graph.ParentKey);
                tab.Paper.Pages[node.Parent.Parent.Text].Graphs.Remove(graph);
                //对定位元素进行重新排序
                foreach (var one in tab.Paper.Pages[node.Parent.Parent.Text].Location.Where(x => x != null && x.Property.Index > index))
                {
                    one.Property.Index--;
                    if (one.Type == "LocationPoint")
                        one.Property.Name = "定位点" + one.Property.Index;
                    else
                        tab.Paper.Pages[node.Parent.Parent.Text].Graphs[one.ParentKey].Property.Name = "定位点" + one.Property.Index;
                }
            }
            tab.SelectedPaintBox.Invalidate();
            LoadTree();
        }
        #endregion

        #region 程序启动后初始化界面
        /// <summary>
        /// 新建模板按钮
        /// </summary>
        private void tsBtnCreate_Click(object sender, EventArgs e)
        {
            var formSetting = new FormTemplateAdd(currentUser);
            // Only a confirmed new template reloads the designer from storage.
            if (formSetting.ShowDialog() == DialogResult.OK)
            {
                AsyncLoad();
            }
        }

        /// <summary>
        /// 窗体显示后判断是否存在模板
        /// </summary>
        private void FormDesigner_Shown(object sender, EventArgs e)
        {
            // Loaded before AsyncLoad, because tab.Init and the anchor search read it.
            parameter = dal.GetTemplateParameter(); //加载界面参数
            AsyncLoad();
        }
        #endregion

        #region 花类
        /// <summary>
        /// 90°旋转
        /// </summary>
        private void tsBtnFlip90_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null) return;
            // After the rotation, the whole page image is uploaded again as Base64 TIFF under the
            // selected index. The bitmap is disposed once encoded.
            tab.SelectedPaintBox.RotateFlip90();
            var bitmap = tab.SelectedPaintBox.OriginalImage.ToBitmap();
            var base64 = ImageTool.ImgToBase64String(bitmap, ImageFormat.Tiff);
            bitmap.Dispose();
            dal.SaveImg(tab.SelectedIndex, base64);
        }

        /// <summary>
        /// 180°旋转
        /// </summary>
        private void tsBtnFlip180_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null) return;
            // Same steps as the 90° rotation, with a half turn.
            tab.SelectedPaintBox.RotateFlip180();
            var bitmap = tab.SelectedPaintBox.OriginalImage.ToBitmap();
            var base64 = ImageTool.ImgToBase64String(bitmap, ImageFormat.Tiff);
            bitmap.Dispose();
            dal.SaveImg(tab.SelectedIndex, base64);
        }

        /// <summary>
        /// 导出模板
        /// </summary>
        private void tsBtnExport_Click(object sender, EventArgs e)
        {
            //用临时保存方法保存数据
            tsBtnTempSave_Click(sender, e);
            // A template that failed its checks or its upload is not exported: the file would hold
            // the old stored one.
            if (!templateSaved) return;
            var saveFileDialog = new SaveFileDialog { Filter = @"类型|*.txt" };
            if (saveFileDialog.ShowDialog() != DialogResult.OK) return;
            // Writes the stored template row for the user's subject, the one just uploaded, not
            // the in-memory paper, as JSON encoded in gb2312.
            var json = JsonConvert.SerializeObject(dal.GetTemplate(currentUser.SubjectId));
            var sw = new StreamWriter(saveFileDialog.FileName, false, Encoding.GetEncoding("gb2312"));
            sw.WriteLine(json);
            sw.Close();
            sw.Dispose();
            MessageBox.Show("保存模板完成!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// 导入模板
        /// </summary>
        private void tsBtnImport_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog { Multiselect = false, Filter = @"类型|*.txt" };
            if (openFileDialog.ShowDialog() != DialogResult.OK) return;
            // The file must hold a JSON table in gb2312, the same form that export writes.
            var data =
                JsonConvert.DeserializeObject<DataTable>(File.ReadAllText(openFileDialog.FileName,
                    Encoding.GetEncoding("gb2312")));
            // Any result other than 1 stops silently. On success the designer reloads from
            // storage.
            if (dal.UpdateTemplate(currentUser.SubjectId, data) != 1) return;
            AsyncLoad();
            MessageBox.Show("导入模板完成!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void tsItemObjectAuto_Click(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
