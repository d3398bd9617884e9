/*
 * Entity Framework Core's picture of the model after the last migration, used to work out what a
 * new migration must change. It has the same two entities and a one-to-many link from
 * LocalOrder.Payments to LocalPayment.Order through the optional OrderId.
 */
using Elvelix.Data.Context;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Elvelix.Data.Migrations;

/// <summary>The model as of the last migration; Migrate() compares it with the current model.</summary>
[DbContext(typeof(LocalStorageDbContext))]
public class LocalStorageDbContextModelSnapshot : ModelSnapshot
{
    protected override void BuildModel(ModelBuilder modelBuilder)
    {
        modelBuilder.HasAnnotation("ProductVersion", "10.0.15");

        modelBuilder.Entity("Elvelix.Data.Model.LocalOrder", b =>
        {
            // ValueGeneratedOnAdd lets EF Core assign a new Guid when an entity is added with an
            // empty key.
            b.Property<Guid>("OrderId").ValueGeneratedOnAdd().HasColumnType("TEXT");
            b.Property<byte[]>("OrderData").HasColumnType("BLOB");
            b.Property<byte[]>("OrderLines").HasColumnType("BLOB");
            b.Property<bool>("PostedToCloud").HasColumnType("INTEGER");
            b.HasKey("OrderId");
            b.ToTable("Orders");
        });

        modelBuilder.Entity("Elvelix.Data.Model.LocalPayment", b =>
        {
            b.Property<Guid>("CorrelationId").ValueGeneratedOnAdd().HasColumnType("TEXT");
            b.Property<double>("Amount").HasColumnType("REAL");
            b.Property<DateTime>("CreatedAt").HasColumnType("TEXT");
            b.Property<Guid?>("OrderId").HasColumnType("TEXT");
            b.Property<byte[]>("PaymentData").HasColumnType("BLOB");
            b.Property<int>("Status").HasColumnType("INTEGER");
            b.HasKey("CorrelationId");
            b.HasIndex("OrderId");
            b.ToTable("Payments");
            // The order side's Payments navigation is registered separately below, completing both
            // ends of this link.
            b.HasOne("Elvelix.Data.Model.LocalOrder", "Order").WithMany("Payments").HasForeignKey("OrderId");
            b.Navigation("Order");
        });

        modelBuilder.Entity("Elvelix.Data.Model.LocalOrder", b => b.Navigation("Payments"));
    }
}
