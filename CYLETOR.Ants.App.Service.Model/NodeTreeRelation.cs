/*
 * Holds one kind of parent/child link for a node and keeps the matching links of other nodes
 * consistent when it changes. A caller calls BeginUpdate to snapshot the current parent and
 * children, edits Parent and Children, then calls EndUpdate. EndUpdate compares against the
 * snapshot and patches the DataLink or PhysicalLink relation of the old and new parent and of each
 * added or removed child. Only the relation types "DataLink" and "PhysicalLink" are reconciled;
 * for any other type EndUpdate does nothing.
 */
namespace CYLETOR.Ants.App.Service.Model
{
    using System;
    using System.Collections.Generic;

    public class NodeTreeRelation
    {
        /// <summary>
        /// Chooses which relation of the other nodes EndUpdate patches; it is matched
        /// case-sensitively against "DataLink" and "PhysicalLink".
        /// </summary>
        private string relationType;
        private Node owner;
        private Node originParent;
        /// <summary>
        /// Snapshot filled by BeginUpdate and null until it first runs, so EndUpdate with changed
        /// children needs a prior BeginUpdate.
        /// </summary>
        private List<Node> originChildren;

        public NodeTreeRelation(Node owner, string relationType)
        {
            this.owner = owner;
            this.relationType = relationType;
        }

        public Node Parent { get; set; }

        private List<Node> children;
        /// <summary>
        /// Created on first read and never null; there is no setter, so the list is edited in place
        /// between BeginUpdate and EndUpdate.
        /// </summary>
        public List<Node> Children
        {
            get
            {
                if (children == null)
                {
                    children = new List<Node>();
                }
                return children;
            }
        }

        /// <summary>
        /// 记下原来的父节点和子节点，当EndUpdate时用来比对
        /// </summary>
        public void BeginUpdate()
        {
            originParent = this.Parent;
            if (originChildren == null)
            {
                originChildren = new List<Node>();
            }
            else
            {
                originChildren.Clear();
            }
            // Copies the members into a reused list, so later edits to Children do not alter the
            // snapshot.
            originChildren.AddRange(this.Children);
        }
        /// <summary>
        /// Assumes the children changed and always reconciles them.
        /// </summary>
        public void EndUpdate()
        {
            switch (relationType)
            {
                case "DataLink":
                    UpdateOwnerDataLinkParent(true);
                    break;
                case "PhysicalLink":
                    UpdateOwnerPhysicalLinkParent(true);
                    break;
            }
        }
        /// <summary>
        /// 同步更新关系对象的父节点（节点自身会被更新）
        /// </summary>
        /// <param name="childrenChanged">子节点组是否更改过，决定是否要更新子节点</param>
        public void EndUpdate(bool childrenChanged)
        {
            switch (relationType)
            {
                case "DataLink":
                    UpdateOwnerDataLinkParent(childrenChanged);
                    break;
                case "PhysicalLink":
                    UpdateOwnerPhysicalLinkParent(childrenChanged);
                    break;
            }
        }

        private void UpdateOwnerDataLinkParent(bool childrenChanged)
        {
            // Parents are compared by reference. When they differ, owner leaves the old parent's
            // child list and joins the new one's, and the Contains check keeps it from appearing
            // twice.
            if (!object.ReferenceEquals(originParent, this.Parent))
            {
                if (originParent != null)
                {
                    originParent.DataLink.Children.Remove(owner);
                }
                if (this.Parent != null)
                {
                    if (!this.Parent.DataLink.Children.Contains(owner))
                    {
                        this.Parent.DataLink.Children.Add(owner);
                    }
                }
            }
            // Example: with owner A, snapshot [B, C] and current children [C, D], B's DataLink
            // parent becomes null, D's becomes A, and C is untouched.
            if (childrenChanged)
            {
                //比较新关系数据节点组，如果有删除的节点，则更新这些节点的父节点为null
                foreach (var node in originChildren)
                {
                    if (!this.Children.Contains(node))
                    {
                        node.DataLink.Parent = null;
                    }
                }
                //比较新关系数据节点组，如果有新增的节点，则更新这些节点的父节点为当前节点
                foreach (var node in this.Children)
                {
                    if (!originChildren.Contains(node))
                    {
                        node.DataLink.Parent = owner;
                    }
                }
            }
        }
        /// <summary>
        /// Same reconciliation as UpdateOwnerDataLinkParent, applied to the PhysicalLink relation
        /// of the parents and children.
        /// </summary>
        private void UpdateOwnerPhysicalLinkParent(bool childrenChanged)
        {
            if (!object.ReferenceEquals(originParent, this.Parent))
            {
                if (originParent != null)
                {
                    originParent.PhysicalLink.Children.Remove(owner);
                }
                if (this.Parent != null)
                {
                    if (!this.Parent.PhysicalLink.Children.Contains(owner))
                    {
                        this.Parent.PhysicalLink.Children.Add(owner);
                    }
                }
            }
            if (childrenChanged)
            {
                //比较新关系数据节点组，如果有删除的节点，则更新这些节点的父节点为null
                foreach (var node in originChildren)
                {
                    if (!this.Children.Contains(node))
                    {
                        node.PhysicalLink.Parent = null;
                    }
                }
                //比较新关系数据节点组，如果有新增的节点，则更新这些节点的父节点为当前节点
                foreach (var node in this.Children)
                {
                    if (!originChildren.Contains(node))
                    {
                        node.PhysicalLink.Parent = owner;
                    }
                }
            }
        }
    }
}
